/*
 * Registers the character editor as a tool by pairing its view model and view types with a
 * localized title, in the settings group at order 610.
 */
using System;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.Tool
{
    internal class CharacterEditorTool : IToolPlugin
    {
        public Type ViewModelType => typeof(CharacterEditorViewModel);

        public Type ViewType => typeof(CharacterEditorView);

        public string Name => Texts.CharacterEditorWindowTitle;

        public string? DefaultGroupName => Texts.ToolGroupSettingsName;

        public int DefaultOrder => 610;
    }
}
