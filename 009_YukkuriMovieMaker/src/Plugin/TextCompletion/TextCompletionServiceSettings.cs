using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Stores which text completion plugin is in use, by the plugin type's full name.
    /// </summary>
    public class TextCompletionServiceSettings : SettingsBase<TextCompletionServiceSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;
        public override string Name => Texts.TextCompletionServiceSettingsName;
        public override bool HasSettingView => false;
        public override object SettingView => throw new NotSupportedException();

        private string? currentPlugin;
        public string? CurrentPlugin { get => currentPlugin; set => Set(ref currentPlugin, value); }

        public override void Initialize()
        {
        }
    }
}
