/*
 * Reads and writes the plug-in list and current plug-in through TextCompletionService, so the page
 * always shows the service's own state; choosing a plug-in also tells the page to reload that
 * plug-in's settings view.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin.TextCompletion
{
    /// <summary>
    /// The text completion settings page: the plug-in in use, its own settings view, and the
    /// service's settings.
    /// </summary>
    class TextCompletionServiceSettingsViewModel : Bindable
    {
        public IReadOnlyList<TextCompletionPluginInfo> Plugins => TextCompletionService.Plugins;

        public TextCompletionPluginInfo? CurrentPlugin
        {
            get => TextCompletionService.CurrentPlugin;
            set
            {
                // A null choice leaves the current plug-in unchanged.
                if (value is null)
                    return;
                TextCompletionService.CurrentPlugin = value;
                OnPropertyChanged();
                // PluginSettingsView is derived from CurrentPlugin, so it is raised too, or the
                // page would keep the previous plug-in's view.
                OnPropertyChanged(nameof(PluginSettingsView));
            }
        }

        public object? PluginSettingsView => CurrentPlugin is { } info ? TextCompletionService.GetPlugin(info)?.SettingsView : null;

        public TextCompletionServiceSettings Settings => TextCompletionServiceSettings.Default;
    }
}
