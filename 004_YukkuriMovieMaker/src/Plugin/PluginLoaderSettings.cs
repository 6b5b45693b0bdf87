/*
 * Persisted settings holding three ordered lists of file source plugin type full names, one each
 * for audio, video and image. PluginLoader rewrites them at startup and re-sorts its file source
 * arrays whenever a property changes.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.Plugin
{
    public class PluginLoaderSettings : SettingsBase<PluginLoaderSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;
        public override string Name => Texts.PluginSettingsName;
        public override bool HasSettingView => true;
        public override object SettingView => new PluginLoaderSettingsView();

        /// <summary>
        /// Assigned through Set from SettingsBase; PluginLoader sorts by each FullName's position
        /// here, with lower indexes first.
        /// </summary>
        public ImmutableList<string> AudioFileSourcePlugins
        {
            get => audioFileSourcePlugins;
            set => Set(ref audioFileSourcePlugins, value);
        }

        public ImmutableList<string> VideoFileSourcePlugins
        {
            get => videoFileSourcePlugins;
            set => Set(ref videoFileSourcePlugins, value);
        }

        public ImmutableList<string> ImageFileSourcePlugins
        {
            get => imageFileSourcePlugins;
            set => Set(ref imageFileSourcePlugins, value);
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Empty by default, so until names are added every file source plugin sorts in Plugins
        /// order.
        /// </summary>
        private ImmutableList<string> audioFileSourcePlugins = [];
        private ImmutableList<string> videoFileSourcePlugins = [];
        private ImmutableList<string> imageFileSourcePlugins = [];
    }
}
