/*
 * Holds the main window's view-model state, with reactive properties for the title, status bar,
 * modal dialog and project path, plus the layout commands and tool areas. The derived properties,
 * such as IsEmptyProject, ActiveTimelineViewModel and HasAnySceneOrSceneItems, read MainModel and
 * the file settings again on every access, so their values follow the current project without
 * cached copies.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Reactive.Bindings;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    internal partial class MainViewModel : Bindable, IDisposable, IMainViewModel
    {
        public IReadOnlyReactiveProperty<string> Title { get; }
        public IReadOnlyReactiveProperty<StatusBarViewModel> StatusBarViewModel { get; }
        public IReactiveProperty<INotifyPropertyChanged?> ModalViewModel { get; }

        public Settings.WindowState WindowState { get; }

        public AddTemplateContextMenuViewModel AddTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddSceneTimelineTemplateContextMenuViewModel { get; }

        public ReadOnlyReactiveCollection<string> BackupFiles { get; }

        /// <summary>
        /// Passes MainModel's status straight through, so bindings see the model's own instance.
        /// </summary>
        public AsyncAwaitStatus AsyncAwaitStatus { get => model.AsyncAwaitStatus; }
        public ObservableCollection<CommandBinding> CommandBindings { get; } = new ObservableCollection<CommandBinding>();

        /// <summary>
        /// The recent files of the item groups (video, audio, image), each with its group, as the
        /// File menu's entries add them (AddFileItem) and forget them (RemoveRecentFile).
        /// </summary>
        public IEnumerable<FileItemGroup.GroupedFile> RecentItemFiles => FileSettings.Default.Groups.FileItems.Groups.SelectMany(g => g.RecentFiles.Select(r => new FileItemGroup.GroupedFile(g, r.Path))).ToList();

        public ReactiveCommand<CancelEventArgs> SaveProjectOnCloseWindowCommand { get; } = new ReactiveCommand<CancelEventArgs>();

        private readonly ToolAreaViewModel itemEditorAreaViewModel;
        private readonly ToolAreaViewModel previewAreaViewModel;

        private readonly MainModel model;

        /// <summary>
        /// The window's index into MainWindowStates, given to the constructor (0 for the first window).
        /// </summary>
        public int Index { get; } = 0;
        /// <summary>
        /// True only when there is nothing to undo or redo and the current timeline holds no items.
        /// A fresh project with one item added is not empty, and neither is one whose items were
        /// all deleted, because that deletion can still be undone.
        /// </summary>
        public bool IsEmptyProject => !model.UndoRedoManager.IsUndoable && !model.UndoRedoManager.IsRedoable && model.Timeline.Items.Count == 0;
        public bool IsSaved => model.IsProjectFileSaved;
        public bool KeepProjectPath { get; set; }
        public bool IsSkipSaveDialogWhenClosingEnabled { get; set; }
        public IReadOnlyReactiveProperty<string> ProjectFilePath { get; }
        /// <summary>
        /// Picks the first document view model whose SceneId matches the ID of the model's current
        /// timeline.
        /// </summary>
        public TimelineViewModel ActiveTimelineViewModel => DocumentViewModels.Where(x => x.SceneId == model.Timeline.ID).Select(x => x.TimelineViewModel).FirstOrDefault()!;

        private IAreaViewModel activeContent;
        public IAreaViewModel ActiveContent { get => activeContent; set => Set(ref activeContent, value); }

        public ActionCommand AvalonDockDocumentClosing { get; }
        public ActionCommand AvalonDockAnchorableClose { get; }
        public ActionCommand AvalonDockAnchorableClosed { get; }
        public ICommand SaveLayoutCommand { get; }
        public ICommand RestoreLayoutCommand { get; }

        /// <summary>
        /// True when there is more than one timeline, or when any timeline contains a SceneItem. A
        /// project with a single timeline and no SceneItem gives false.
        /// </summary>
        public bool HasAnySceneOrSceneItems => model.Scenes.Timelines.Count > 1 || model.Scenes.Timelines.SelectMany(x => x.Items).Any(x => x is SceneItem);
    }
}
