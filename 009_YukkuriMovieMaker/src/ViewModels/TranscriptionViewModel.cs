using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Transcription;
using YukkuriMovieMaker.Transcription;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// The transcription tool pane: lists the transcription plug-ins that are loaded (none ship with
    /// the editor) and keeps the chosen one, by type full name, in TranscriptionSettings.
    /// </summary>
    internal class TranscriptionViewModel : Bindable
    {
        public IReadOnlyList<ITranscriptionPlugin> Plugins { get; } = PluginLoader.TranscriptionPlugins.ToList();

        public bool HasPlugins => Plugins.Count > 0;

        public ITranscriptionPlugin? SelectedPlugin
        {
            get => Plugins.FirstOrDefault(x => x.GetType().FullName == TranscriptionSettings.Default.SelectedPlugin) ?? Plugins.FirstOrDefault();
            set
            {
                TranscriptionSettings.Default.SelectedPlugin = value?.GetType().FullName;
                OnPropertyChanged(nameof(SelectedPlugin));
                OnPropertyChanged(nameof(SettingsView));
            }
        }

        public UIElement? SettingsView => SelectedPlugin?.CreateSettingsView();
    }
}
