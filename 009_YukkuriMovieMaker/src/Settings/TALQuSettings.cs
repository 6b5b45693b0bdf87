/*
 * Holds the TALQu model names and whether they have been read at least once. LoadModelsAsync
 * awaits the model list from TALQuAPI.Default, copies it into a new ImmutableList, and only then
 * sets the flag.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Voice;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// TALQuから読み出した話者モデルの一覧
    /// </summary>
    public class TALQuSettings : SettingsBase<TALQuSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "TALQu";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        ImmutableList<string> models = [];
        public ImmutableList<string> Models { get => models; set => Set(ref models, value); }

        bool isUpdateModelListOnce;
        /// <summary>一度でもモデル一覧を読み出したか</summary>
        public bool IsUpdateModelListOnce { get => isUpdateModelListOnce; set => Set(ref isUpdateModelListOnce, value); }

        public override void Initialize()
        {
        }

        public async Task LoadModelsAsync()
        {
            // If the API call throws, neither Models nor the flag changes, so
            // IsUpdateModelListOnce is set only after a read has succeeded.
            Models = [.. await TALQuAPI.Default.GetModelsAsync()];
            IsUpdateModelListOnce = true;
        }
    }
}
