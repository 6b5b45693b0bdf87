/*
 * Builds the main window's view model around a new MainModel for one window index and keeps the
 * docked UI in step with it. Reactive subscriptions follow the model's current timeline, the
 * document tabs, the tool panes and the key-gesture settings. They refresh the status bar, the
 * audio level meter bindings, the timeline tools and the command bindings. Commands save and
 * restore the dock layout, handle closing of tabs and panes, and prompt for unsaved work when the
 * window closes. Subscriptions and owned objects go into one CompositeDisposable so they can be
 * released together.
 */
using AvalonDock;
using AvalonDock.Layout;
using Microsoft.Win32;
using NAudio.Wave;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Dock;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Vortice.DXGI;

namespace YukkuriMovieMaker.ViewModels
{
    internal partial class MainViewModel : Bindable, IDisposable, IMainViewModel
    {
        public WindowCloseControlViewModel WindowCloseControlView { get; } = new WindowCloseControlViewModel();
        public MessageBoxViewModel MessageBoxViewModel { get; } = new();

        public OpenFileDialogViewModel OpenFileDialogViewModel { get; } = new();

        public SaveFileDialogViewModel SaveFileDialogViewModel { get; } = new();

        /// <summary>
        /// Collects subscriptions, reactive properties and owned view models from the constructor
        /// so they can be released as one group.
        /// </summary>
        readonly CompositeDisposable disposer = [];

        public ReactiveCollection<INotifyPropertyChanged> ChildWindowViewModels { get; } = [];

        readonly SemaphoreQueue addItemSemaphoreQueue = new(1);

        public ReactiveCollection<DocumentAreaViewModel> DocumentViewModels { get; } = [];
        public ReactiveCollection<IToolAreaViewModel> AnchorableAreaViewModels { get; } = [];

        public LayoutService LayoutService { get; } = new();

        readonly Lock openProjectLocker = new();

        public MainViewModel(int index)
        {
            Index = index;
            // LayoutService is set by its field initializer before this body runs, so the model
            // receives a ready instance.
            model = new MainModel(Index, LayoutService);
            PropertyChanged += MainViewModel_PropertyChanged;

            // Runs before any reactive properties are created, so their notifications can be
            // scheduled on the UI dispatcher.
            UIDispatcherScheduler.Initialize();
            ModalViewModel = new ReactivePropertySlim<INotifyPropertyChanged?>(null);

            // The filter lets through only disposable values or null, because the Cast would throw
            // on a modal view model that is not IDisposable.
            ModalViewModel.Where(x => x is IDisposable || x == null).Cast<IDisposable?>().AddValueTo(disposer);

            // A new status bar view model is created for each timeline value. AddValueTo registers
            // each created value with disposer, and AddTo registers the property itself.
            StatusBarViewModel = model.ObserveProperty(x => x.Timeline)
                .Select(CreateStatusBarViewModel)
                .ToReadOnlyReactivePropertySlim<StatusBarViewModel?>()
                .AddValueTo(disposer)
                .AddTo(disposer);

            // Maps content IDs from a layout being restored back to view models. Document tabs are
            // searched first, then tool panes.
            LayoutService.ContentResolving += (s, a) =>
            {
                if (a.ContentId is null)
                    return;
                a.Content = DocumentViewModels.FirstOrDefault(x => x.Id == a.ContentId) as INotifyPropertyChanged
                    ?? AnchorableAreaViewModels.FirstOrDefault(x => x.Id == a.ContentId);

                const string PreviewPrefix = "Preview/";

                // Only an ID of "Preview/" followed by a parseable GUID, with no matching pane,
                // gets a new scene preview. The GUID is the text after the 8-character prefix.
                if (a.Content is null && a.ContentId.StartsWith(PreviewPrefix) && Guid.TryParse(a.ContentId[PreviewPrefix.Length..], out Guid id))
                {
                    a.Content = CreateScenePreviewViewModel(id);
                }
            };
            SaveLayoutCommand = new ActionCommand(_ => true, _ =>
            {
                // If the layout cannot be serialized, the previously saved layout setting is left
                // unchanged.
                if (!LayoutService.TryGetLayoutXml(out var xml))
                {
                    return;
                }

                SettingsBase<YMMSettings>.Default.DockingLayout = xml;
            });

            RestoreLayoutCommand = new ActionCommand(_ => true, _ =>
            {
                RestoreLayout(SettingsBase<YMMSettings>.Default.DockingLayout);
            });

            // These two built-in panes are added to AnchorableAreaViewModels in the plugin loop
            // below, where they are sorted together with the plugin panes.
            itemEditorAreaViewModel = new ToolAreaViewModel(Texts.ItemWindowTitle, "ItemEditor", typeof(ItemEditorViewModel), Visibility.Visible, true, false);
            previewAreaViewModel = new ToolAreaViewModel(Texts.PreviewWindowTitle, "Preview", typeof(PreviewViewModel), Visibility.Visible, true, false);

            // Runs before the collection-changed subscription below, so the initial tabs do not
            // trigger per-item rebinding. The next line rebinds every timeline once instead.
            SyncDocumentViewModels();
            UpdateAudioLevelMeterBindings();

            model.Scenes.PropertyChanged += Scenes_PropertyChanged;
            model.PropertyChanged += Model_PropertyChanged;

            DocumentViewModels.CollectionChangedAsObservable().Subscribe(x =>
            {
                // Added and removed tabs are merged, with a null NewItems or OldItems treated as
                // empty. Removed timelines are rebound too, not only new ones.
                IEnumerable<TimelineViewModel> timelines = [.. new IEnumerable<DocumentAreaViewModel>?[] { x.NewItems?.OfType<DocumentAreaViewModel>(), x.OldItems?.OfType<DocumentAreaViewModel>() }
                    .SelectMany(l => l ?? [])
                    .Select(m => m.TimelineViewModel)
                    .OfType<TimelineViewModel>()];

                foreach (var timeline in timelines)
                {
                    UpdateAudioLevelMeterBinding(timeline);
                }
            }).AddTo(disposer);

            // Also fires when a tab is deselected. In that case no scene is selected, but the
            // tab's timeline is still rebound.
            DocumentViewModels.ObserveElementProperty(x => x.IsSelected).Subscribe(x =>
            {
                // The chosen tab selects its scene.
                if (x.Value && model.Scenes.Timelines.FirstOrDefault(t => t.ID == x.Instance.SceneId) is Timeline scene)
                {
                    model.SelectScene(scene);
                }
                if (x.Instance.TimelineViewModel is TimelineViewModel timeline)
                {
                    UpdateAudioLevelMeterBinding(timeline);
                }
            }).AddTo(disposer);

            AnchorableAreaViewModels.CollectionChangedAsObservable().Subscribe(x =>
            {
                // Each added or removed scene preview pane is matched by SceneId to the first
                // document tab's timeline. Panes with no matching tab yield null and are dropped
                // by OfType.
                IEnumerable<TimelineViewModel> timelines = [.. new IEnumerable<ScenePreviewToolAreaViewModel>?[] { x.NewItems?.OfType<ScenePreviewToolAreaViewModel>(), x.OldItems?.OfType<ScenePreviewToolAreaViewModel>() }
                    .SelectMany(l => l ?? [])
                    .Select(areaVM => DocumentViewModels.Where(davm => davm.SceneId == areaVM.SceneId).Select(davm => davm.TimelineViewModel).FirstOrDefault())
                    .OfType<TimelineViewModel>()];

                foreach (var timeline in timelines)
                {
                    UpdateAudioLevelMeterBinding(timeline);
                }
            }).AddTo(disposer);

            AnchorableAreaViewModels.ObserveElementProperty(x => x.IsSelected).Select(x => x.Instance).OfType<ScenePreviewToolAreaViewModel>().Subscribe(areaVM =>
            {
                if (DocumentViewModels.Where(x => x.SceneId == areaVM.SceneId).Select(x => x.TimelineViewModel).FirstOrDefault() is TimelineViewModel timeline)
                {
                    UpdateAudioLevelMeterBinding(timeline);
                }
            }).AddTo(disposer);

            // The true argument also pushes the current value, so the active timeline is bound
            // once at subscription time.
            previewAreaViewModel.ObserveProperty(x => x.IsSelected, true).Subscribe(_ =>
            {
                if (ActiveTimelineViewModel is TimelineViewModel timeline)
                {
                    UpdateAudioLevelMeterBinding(timeline);
                }
            }).AddTo(disposer);

            // Plugin panes start collapsed. All panes, the two built-ins included, are ordered by
            // title before being added and registered for disposal.
            foreach (var viewModel in PluginLoader.ToolPlugins.Select(t => new ToolAreaViewModel(t.Name, t.ViewModelType.FullName!, t.ViewModelType, Visibility.Collapsed, true, false))
                .Concat(new[] { previewAreaViewModel, itemEditorAreaViewModel })
                .OrderBy(area => area.Title))
            {
                AnchorableAreaViewModels.Add(viewModel);
                disposer.Add(viewModel);
            }

            // Captured by the closure so the handler can be detached from the previous timeline
            // before it is attached to the new one. Replaced timelines therefore stop raising into
            // this view model.
            Timeline? oldTimeline = null;
            model.ObserveProperty(x => x.Timeline).Subscribe(timeline =>
            {
                if (oldTimeline is not null)
                {
                    oldTimeline.PropertyChanged -= Timeline_PropertyChanged;
                }
                oldTimeline = timeline;

                if (timeline is not null)
                {
                    timeline.PropertyChanged += Timeline_PropertyChanged;
                    // The scene's tab comes to the front (a new scene, undo, a deleted scene's neighbour).
                    LayoutService.Activate(timeline.ID.ToString());
                }
                
                // Runs even when the timeline is null, so every timeline tool receives the current
                // state, including a null timeline.
                foreach (var tool in AnchorableAreaViewModels.OfType<ITimelineToolViewModel>())
                {
                    tool.SetTimelineToolInfo(new(timeline, model.Scenes, model.UndoRedoManager, AsyncAwaitStatus));
                }
                ShowItemEditorIfItemSelected();

                UpdateAudioLevelMeterBindings();
            }).AddTo(disposer);

            {
                // Built in a separate collection and then assigned, so CommandBindings is set once
                // with the full list.
                var commands = new ObservableCollection<CommandBinding>();
                foreach (var item in CreateCommandBindings())
                    commands.Add(item);
                CommandBindings = commands;
            }

            // Any change to a character's key gesture, or to the character list, rebuilds the
            // bindings. Clearing and refilling keeps the same collection instance that consumers
            // already observe.
            SettingsBase<CharacterSettings>.Default.Characters.ObserveElementPropertyChanged().Where(x => x.EventArgs.PropertyName == nameof(Character.KeyGesture)).Subscribe(x =>
            {
                CommandBindings.Clear();
                foreach (var item in CreateCommandBindings())
                    CommandBindings.Add(item);
            }).AddTo(disposer);
            SettingsBase<CharacterSettings>.Default.Characters.CollectionChangedAsObservable().Subscribe(_ =>
            {
                CommandBindings.Clear();
                foreach (var item in CreateCommandBindings())
                    CommandBindings.Add(item);
            }).AddTo(disposer);

            SettingsBase<ItemSettings>.Default.Templates.ObserveElementPropertyChanged().Where(x => x.EventArgs.PropertyName == nameof(ItemTemplate.KeyGesture)).Subscribe(x =>
            {
                CommandBindings.Clear();
                foreach (var item in CreateCommandBindings())
                    CommandBindings.Add(item);
            }).AddTo(disposer);
            SettingsBase<ItemSettings>.Default.Templates.CollectionChangedAsObservable().Subscribe(_ =>
            {
                CommandBindings.Clear();
                foreach (var item in CreateCommandBindings())
                    CommandBindings.Add(item);
            }).AddTo(disposer);

            // index must be a valid position in MainWindowStates, or this lookup throws.
            WindowState = SettingsBase<YMMSettings>.Default.MainWindowStates[index].WindowState;

            AddTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(ItemTemplateGroup.None).AddTo(disposer);
            AddSceneTimelineTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(ItemTemplateGroup.SceneTimeline).AddTo(disposer);

            BackupFiles = model.BackupFiles.ToReadOnlyReactiveCollection();
            Title = new ReactiveProperty<string>(Texts.YukkuriMovieMaker + " " + SettingsBase<YMMSettings>.Default.VersionLabel);

            SaveProjectOnCloseWindowCommand = new ReactiveCommand<CancelEventArgs>().AddTo(disposer);
            SaveProjectOnCloseWindowCommand.Subscribe(arg =>
            {
                // After Yes, the loop checks the saved flag again. If the save did not succeed,
                // the question is asked again. No makes a backup and lets the window close.
                // Cancel, or any other result, cancels the close.
                while (!model.IsProjectFileSaved && !IsSkipSaveDialogWhenClosingEnabled)
                {
                    switch (ShowMessageBox(Texts.ProjectFileNotSavedMessage, Texts.ConfirmationDialogTitle, MessageBoxButton.YesNoCancel))
                    {
                        case MessageBoxResult.Yes:
                            SaveProject(model.ProjectFilePath);
                            break;
                        case MessageBoxResult.No:
                            model.CreateBackup();
                            return;
                        default:
                            arg.Cancel = true;
                            return;
                    }
                }
            }).AddTo(disposer);

            AvalonDockDocumentClosing = new ActionCommand(_ => true, x =>
            {
                if (x is not DocumentClosingEventArgs args)
                    return;
                // AvalonDock is never allowed to close a tab itself. Removal goes through scene
                // deletion, and the last remaining scene cannot be deleted at all.
                args.Cancel = true;

                if (model.Scenes.Timelines.Count == 1)
                {
                    return;
                }

                if (args.Document.Content is not DocumentAreaViewModel documentVM)
                {
                    return;
                }

                DeleteSceneAsync(documentVM.SceneId);
            });
            AvalonDockAnchorableClose = new ActionCommand(_ => true, x =>
            {
                // Panes that report CanClose as false stay open and are not disposed.
                if (x is not IToolAreaViewModel tool || !tool.CanClose)
                    return;

                AnchorableAreaViewModels.Remove(tool);
                tool.Dispose();
            });
            AvalonDockAnchorableClosed = new ActionCommand(_ => true, x =>
            {
                if (x is not AnchorableClosedEventArgs args || args.Anchorable.Content is not IToolAreaViewModel tool)
                    return;

                // Remove returns true only if the pane is still in the collection. A pane already
                // removed and disposed by the close command is therefore not disposed a second
                // time.
                if (AnchorableAreaViewModels.Remove(tool))
                    tool.Dispose();
            });
            model.UndoRedoManager.HistoryChanged += UndoRedoManager_HistoryChanged;

            // Mirrors the model's project file path as a read-only property that is released with
            // the other subscriptions.
            ProjectFilePath = model.ObserveProperty(x => x.ProjectFilePath).ToReadOnlyReactivePropertySlim().AddTo(disposer);
        }
    }
}
