/*
 * Describes the resource list as a tool plugin, pairing ResourceListViewModel with
 * ResourceListView, taking its name from the localized resource list window title, with order 40.
 */
using Microsoft.Win32;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.Project
{
    class TimelineResourceTool : IToolPlugin
    {
        public Type ViewModelType => typeof(ResourceListViewModel);
        public Type ViewType => typeof(ResourceListView);
        public string Name => Texts.ResourceListWindowTitle;
        public int DefaultOrder => 40;
    }
}
