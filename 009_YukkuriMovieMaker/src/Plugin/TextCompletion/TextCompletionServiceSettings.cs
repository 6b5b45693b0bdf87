using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.TextCompletion;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Stores which text completion plugin is in use, by the plugin type's full name, and how the
    /// generation button and the lines sent with a request are set.
    /// </summary>
    public class TextCompletionServiceSettings : SettingsBase<TextCompletionServiceSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;
        public override string Name => Texts.TextCompletionServiceSettingsName;
        public override bool HasSettingView => true;
        public override object SettingView => new TextCompletionServiceSettingsView { DataContext = new TextCompletionServiceSettingsViewModel() };

        private string? currentPlugin;
        public string? CurrentPlugin { get => currentPlugin; set => Set(ref currentPlugin, value); }

        private bool isTextGenerationButtonEnabled = true;
        public bool IsTextGenerationButtonEnabled { get => isTextGenerationButtonEnabled; set => Set(ref isTextGenerationButtonEnabled, value); }

        private int lineLimit = 10;
        /// <summary>
        /// How many of the preceding lines go to the plug-in with the request.
        /// </summary>
        public int LineLimit { get => lineLimit; set => Set(ref lineLimit, value); }

        private string additionalPrompt = string.Empty;
        public string AdditionalPrompt { get => additionalPrompt; set => Set(ref additionalPrompt, value); }

        public override void Initialize()
        {
        }
    }
}
