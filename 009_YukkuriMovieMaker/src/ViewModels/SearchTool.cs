/*
 * Describes the search window as a tool plugin, pairing SearchViewModel with SearchView under the
 * localized open-search command name, with order 30.
 */
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.ViewModels
{
    class SearchTool : Plugin.IToolPlugin
    {
        public Type ViewModelType => typeof(SearchViewModel);
        public Type ViewType => typeof(SearchView);
        public string Name => Resources.Localization.Texts.CommandTypeOpenSearchWindowName;
        public int DefaultOrder => 30;
    }
}
