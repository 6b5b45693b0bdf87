/*
 * Holds the COEIROINK v2 executable path, whether to launch only its bundled engine, and the
 * speaker list fetched from that engine. LoadSpeakersAsync awaits the launch check before it
 * queries the speakers, so the two calls must stay in that order.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Voice;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// COEIROINK v2の実行ファイルと、エンジンから取得した話者一覧
    /// </summary>
    internal class COEIROINK2Settings : SettingsBase<COEIROINK2Settings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "COEIROINK v2";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        string path = string.Empty;
        /// <summary>COEIROINK v2本体の実行ファイル</summary>
        public string Path { get => path; set => Set(ref path, value); }

        bool isEngineEnabled = true;
        /// <summary>本体の代わりに同梱のエンジン(engine/engine.exe)だけを隠して起動する</summary>
        public bool IsEngineEnabled { get => isEngineEnabled; set => Set(ref isEngineEnabled, value); }

        /// <summary>
        /// Because the list is immutable, an update always replaces it through the setter, and Set
        /// then sees a new reference and notifies.
        /// </summary>
        ImmutableList<COEIROINK2Speaker> speakers = [];
        public ImmutableList<COEIROINK2Speaker> Speakers { get => speakers; set => Set(ref speakers, value); }

        public override void Initialize()
        {
        }

        /// <summary>
        /// エンジンを必要なら起動し、話者一覧を読み直す
        /// </summary>
        public async Task LoadSpeakersAsync()
        {
            await COEIROINK2Engine.LaunchIfNeedAsync();
            // The collection expression copies the API result into a new ImmutableList. If either
            // await throws, Speakers keeps its previous value.
            Speakers = [.. await COEIROINK2API.GetSpeakersAsync()];
        }
    }
}
