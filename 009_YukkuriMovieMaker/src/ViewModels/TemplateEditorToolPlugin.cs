/*
 * Registers the template editor as a tool with its view model, view and localized title, at order
 * 20, and sets no group name of its own.
 */
using System;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.ViewModels
{
    internal class TemplateEditorToolPlugin : IToolPlugin
    {
        public Type ViewModelType => typeof(TemplateEditorViewModel);

        public Type ViewType => typeof(TemplateEditorView);

        public string Name => Texts.TemplateEditorWindowTitle;

        public int DefaultOrder => 20;
    }
}
