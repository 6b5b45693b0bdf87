/*
 * Registers the character editor as a tool by pairing its view-model type with its view type under
 * the localized window title.
 */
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
    }
}
