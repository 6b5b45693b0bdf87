/*
 * Registers the template editor as a tool, pairing its view model and view types under the
 * localized window title.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.ViewModels
{
    class TemplateEditorToolPlugin : IToolPlugin
    {
        public Type ViewModelType => typeof(TemplateEditorViewModel);

        public Type ViewType => typeof(TemplateEditorView);

        public string Name => Texts.TemplateEditorWindowTitle;
    }
}
