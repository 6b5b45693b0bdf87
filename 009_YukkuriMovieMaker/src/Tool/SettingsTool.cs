/*
 * Registers the settings window as a tool with its view model and view types and a localized
 * title, in the settings group at order 620.
 */
using System;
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

        public string DefaultGroupName => Texts.ToolGroupSettingsName;

        public int DefaultOrder => 620;
    }
}
