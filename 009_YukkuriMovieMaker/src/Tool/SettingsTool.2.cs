/*
 * Registers the settings window as a tool by pairing its view-model type with its view type under
 * the localized title.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.Tool
{
    internal class SettingsTool : IToolPlugin
    {
        public Type ViewModelType => typeof(SettingsViewModel);

        public Type ViewType => typeof(SettingsView);

        public string Name => Texts.SettingsWindowTitle;
    }
}
