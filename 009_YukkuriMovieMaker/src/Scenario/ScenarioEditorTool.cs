/*
 * Describes the scenario editor as a tool plugin: ScenarioEditorViewModel paired with
 * ScenarioEditorView under a localized window title, with order 10, lower than the search,
 * resource list and user dictionary tools.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.Scenario
{
    class ScenarioEditorTool : IToolPlugin
    {
        public Type ViewModelType => typeof(ScenarioEditorViewModel);
        public Type ViewType => typeof(ScenarioEditorView);
        public string Name => Texts.ScenarioEditorWindowTitle;
        public int DefaultOrder => 10;
    }
}
