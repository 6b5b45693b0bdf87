/*
 * Holds the Azure Text to Speech key and region, both starting empty, and a list of voice names.
 * Speakers is a get-only ObservableCollection, so it is changed item by item and bindings see each
 * addition or removal.
 */
using System.Collections.ObjectModel;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Microsoft Azure Text to Speechのキーとリージョン、使う音声名の一覧
    /// </summary>
    public class MicrosoftAzureTTSSettings : SettingsBase<MicrosoftAzureTTSSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "Microsoft Azure Text to Speech";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        string key = string.Empty;
        public string Key { get => key; set => Set(ref key, value); }

        string region = string.Empty;
        public string Region { get => region; set => Set(ref region, value); }

        public ObservableCollection<string> Speakers { get; } = [];

        public override void Initialize()
        {
        }
    }
}
