/*
 * Copies the loaded video file-writer plug-ins, keeps the selected one, and maps each selection to
 * that plug-in's config view for the timeline's video info and length. The confirm command sets
 * Result from whether a plug-in is selected, then sets DialogResult and raises its change notice.
 * Dispose releases the selection and view properties through one disposer.
 */
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.FileWriter;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// The export dialog: the user picks a file-writer plug-in and sets it up in the plug-in's own
    /// view; Result turns true only when the dialog is confirmed.
    /// </summary>
    class Mp4ConfigViewModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public string ProjectName { get; }
        public Timeline Timeline { get; }
        public Scenes Scenes { get; }
        public UndoRedoManager UndoRedoManager { get; }

        public IEnumerable<IVideoFileWriterPlugin> VideoFileWriterPlugins { get; }
        public IReactiveProperty<IVideoFileWriterPlugin?> SelectedVideoFileWriterPlugin { get; }
        public IReadOnlyReactiveProperty<UIElement?> VideoConfigView { get; }
        public IReactiveProperty<bool> Result { get; } = new ReactivePropertySlim<bool>(false);

        public ICommand SuccessDialogResultCommand { get; }
        public bool? DialogResult { get; set; }

        readonly CompositeDisposable disposer = new();

        public Mp4ConfigViewModel(string projectName, Timeline timeline, Scenes scenes, UndoRedoManager undoRedoManager)
        {
            ProjectName = projectName;
            Timeline = timeline;
            Scenes = scenes;
            UndoRedoManager = undoRedoManager;

            // Copied to a list so the plug-in set stays fixed for this dialog; with no plug-ins
            // FirstOrDefault gives null and nothing starts selected.
            VideoFileWriterPlugins = PluginLoader.VideoFileWriterPlugins.ToList();
            SelectedVideoFileWriterPlugin = new ReactivePropertySlim<IVideoFileWriterPlugin?>(VideoFileWriterPlugins.FirstOrDefault()).AddTo(disposer);
            // Each new selection asks the plug-in for a fresh view; a null selection maps to a
            // null view.
            VideoConfigView = SelectedVideoFileWriterPlugin
                .Select(x => x?.GetVideoConfigView(projectName, timeline.VideoInfo, timeline.Length))
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            SuccessDialogResultCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    // False when no plug-in is selected, although DialogResult is still set to
                    // true below.
                    Result.Value = SelectedVideoFileWriterPlugin.Value is not null;
                    DialogResult = true;
                    // DialogResult's plain setter sends no notice, so the change is announced by
                    // hand here.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DialogResult)));
                });
        }

        public void Dispose()
        {
            disposer.Dispose();
        }
    }
}
