/*
 * Caches the cast lists for CeVIO CS and CeVIO AI separately, each with a flag that records
 * whether it has been checked at least once. Both update methods do their work on the thread pool,
 * then assign the array and set the flag, so a failure leaves the old list and the old flag in
 * place.
 */
using YukkuriMovieMaker.Interop.CeVIO;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Voice;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// CeVIO CS / CeVIO AIから取得したキャスト一覧
    /// </summary>
    internal class CeVIOSettings : SettingsBase<CeVIOSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "CeVIO";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        CeVIOCast[] cevioCasts = [];
        public CeVIOCast[] CeVIOCasts { get => cevioCasts; set => Set(ref cevioCasts, value); }

        bool isCeVIOCastChecked;
        /// <summary>一度でもCeVIO CSのキャストを確認したか</summary>
        public bool IsCeVIOCastChecked { get => isCeVIOCastChecked; set => Set(ref isCeVIOCastChecked, value); }

        CeVIOCast[] cevioAICasts = [];
        public CeVIOCast[] CeVIOAICasts { get => cevioAICasts; set => Set(ref cevioAICasts, value); }

        bool isCeVIOAICastChecked;
        /// <summary>一度でもCeVIO AIのキャストを確認したか</summary>
        public bool IsCeVIOAICastChecked { get => isCeVIOAICastChecked; set => Set(ref isCeVIOAICastChecked, value); }

        public override void Initialize()
        {
        }

        /// <summary>
        /// CeVIO CS(直接またはWin32Service経由)のキャストとそのコンポーネントを読み直す
        /// </summary>
        public async Task UpdateCeVIOCastsAsync()
        {
            // A null result from GetCasts becomes an empty array, so CeVIOCasts is not null after
            // this call, and the flag is still set.
            CeVIOCasts = await Task.Run(() => new CeVIOAPI().GetCasts() ?? []);
            IsCeVIOCastChecked = true;
        }

        /// <summary>
        /// CeVIO AIのキャストとそのコンポーネントを読み直す
        /// </summary>
        public async Task UpdateCeVIOAICastsAsync()
        {
            // When CeVIO AI is not installed, the list becomes empty instead of failing. Otherwise
            // each voice is paired with its components in one CeVIOCast.
            CeVIOAICasts = await Task.Run(() => CeVIOAI.IsInstalled
                ? CeVIOAI.Voices.Select(x => new CeVIOCast(x, CeVIOAI.GetComponents(x))).ToArray()
                : []);
            IsCeVIOAICastChecked = true;
        }
    }
}
