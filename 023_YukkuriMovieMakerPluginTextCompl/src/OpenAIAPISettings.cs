/*
 * Holds the API key in its own settings singleton, apart from the chat plugin settings. The plugin
 * reads OpenAIAPISettings.Default.ApiKey on each request. With no setting view, SettingView throws
 * if accessed.
 */
using System;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.TextCompletion.OpenAI
{
    public class OpenAIAPISettings : SettingsBase<OpenAIAPISettings>
    {
        public string ApiKey { get; set; }

        public override SettingsCategory Category => SettingsCategory.General;

        public override string Name => "OpenAI API Settings";

        public override bool HasSettingView => false;

        public override object SettingView => throw new NotImplementedException();

        public override void Initialize()
        {
        }
    }
}
