/*
 * Builds the fixed set of view models for the plugin loader settings page: the plugin list first,
 * then one category view model each for video, audio and image file source plugins. Each category
 * gets its title and a function that reads the matching list from PluginLoaderSettings.Default,
 * rather than the list itself.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.ViewModels
{
    internal class PluginLoaderSettingsViewModels : Bindable
    {
        public INotifyPropertyChanged[] ViewModels { get; }

        public PluginLoaderSettingsViewModels()
        {
            ViewModels = new INotifyPropertyChanged[]
            {
                new PluginLoaderPluginListViewModel(),

                new PluginLoaderPluginCategoryViewModel(
                    Resources.Localization.Texts.PluginLoaderSettingsViewVideoCategory,
                    () => PluginLoaderSettings.Default.VideoFileSourcePlugins
                ),
                new PluginLoaderPluginCategoryViewModel(
                    Resources.Localization.Texts.PluginLoaderSettingsViewAudioCategory,
                    () => PluginLoaderSettings.Default.AudioFileSourcePlugins
                ),
                new PluginLoaderPluginCategoryViewModel(
                    Resources.Localization.Texts.PluginLoaderSettingsViewImageCategory,
                    () => PluginLoaderSettings.Default.ImageFileSourcePlugins
                ),
            };
        }
    }
}
