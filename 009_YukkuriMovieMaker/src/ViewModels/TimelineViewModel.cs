/*
 * Keeps the on-screen state of one scene's timeline: the visible rectangle (Viewport), canvas
 * size, layer lines and labels, item, gap and group-background view models, range selection,
 * middle-button panning, zoom anchoring and keyboard item navigation. The constructor builds it
 * all as reactive pipelines fed by the Timeline model, the shared YMMSettings (zoom, layer height)
 * and the undo manager. It registers each subscription and child view model in one
 * CompositeDisposable, so Dispose tears everything down together. Pixels and frames convert as x =
 * frame * zoom / 100, and layers as layer = y / layerHeight. Most scrolling goes through
 * TimelineHorizontalScroll and ScrollLayer, which clamp the viewport to the canvas; middle-drag
 * panning does its own clamping.
 */
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.ViewModels.CommandParameter;
using YukkuriMovieMaker.Views.Behaviors;
using YukkuriMovieMaker.UndoRedo;
using System.Collections.Generic;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// View model for one scene's timeline; it holds no timeline data of its own and reads or edits
    /// the Timeline taken from the Scene passed to the constructor.
    /// </summary>
    public class TimelineViewModel : Bindable, IDisposable
    {
        /// <summary>
        /// Owns every subscription and child view model; child view models are added and removed as
        /// the timeline changes, and CompositeDisposable.Remove also disposes what it removes.
        /// </summary>
        readonly CompositeDisposable disposer = [];

        /// <summary>
        /// Visible part of the canvas in pixels: X is the horizontal scroll offset and Y the
        /// vertical one; notifications are raised through the UI dispatcher scheduler.
        /// </summary>
        public IReactiveProperty<Rect> Viewport { get; } = new ReactiveProperty<Rect>(UIDispatcherScheduler.Default);
        public IReadOnlyReactiveProperty<double> CanvasWidth { get; }
        public IReadOnlyReactiveProperty<double> CanvasHeight { get; }
        /// <summary>
        /// X of the end of the timeline (length * zoom / 100), without the extra viewport width
        /// that CanvasWidth adds.
        /// </summary>
        public IReadOnlyReactiveProperty<double> CanvasEndLineX { get; }
        /// <summary>
        /// X of the current frame at the current zoom, used to follow the playhead during playback.
        /// </summary>
        public IReadOnlyReactiveProperty<double> CurrentPositionX { get; }

        /// <summary>
        /// タイムラインのアイテムViewModel
        /// </summary>
        public ImmutableList<TimelineItemViewModel> Items
        {
            get => items;
            private set => Set(ref items, value);
        }
        /// <summary>
        /// Replaced as a whole on each change, so Set sees a new reference and raises change
        /// notification.
        /// </summary>
        ImmutableList<TimelineItemViewModel> items = [];

        /// <summary>
        /// タイムラインのアイテム間のViewModel
        /// </summary>
        public ImmutableList<TimelineItemSpaceViewModel> Spaces
        {
            get => spaces;
            private set => Set(ref spaces, value);
        }
        ImmutableList<TimelineItemSpaceViewModel> spaces = [];

        /// <summary>
        /// タイムラインのグループの背景アイテムViewModel
        /// </summary>
        public ImmutableList<TimelineItemBackgroundViewModel> ItemBackgrounds
        {
            get => itemBackgrounds;
            private set => Set(ref itemBackgrounds, value);
        }
        ImmutableList<TimelineItemBackgroundViewModel> itemBackgrounds = [];

        /// <summary>
        /// 各レイヤーの区切り線
        /// </summary>
        public ObservableCollection<TimelineLayerLineViewModel> LayerLines { get; } = [];
        /// <summary>
        /// Wraps a single scale view model created once in the constructor; the property value is
        /// not replaced afterwards in this class.
        /// </summary>
        public IReadOnlyReactiveProperty<TimelineScaleViewModel> TimelineScale { get; }
        public TimelineVerticalLinesViewModel VerticalLines { get; }

        public IReactiveProperty<Rect> LayerLabelViewport { get; } = new ReactiveProperty<Rect>(UIDispatcherScheduler.Default);
        public ObservableCollection<TimelineLayerLabelItemViewModel> LayerLabels { get; } = [];

        public ReactiveCommand<DragBehavior.DragCommandParameter> BeginSelectRangeCommand { get; } = new();
        public ReactiveCommand<DragBehavior.DragCommandParameter> SelectRangeCommand { get; } = new();
        public ReactiveCommand<DragBehavior.DragCommandParameter> CompleteSelectRangeCommand { get; } = new();

        public ReactiveCommand<DragBehavior.DragCommandParameter> DragMiddleStartCommand { get; } = new();
        public ReactiveCommand<DragBehavior.DragCommandParameter> DragMiddleDeltaCommand { get; } = new();
        public ReactiveCommand<DragBehavior.DragCommandParameter> DragMiddleEndCommand { get; } = new();

        /// <summary>
        /// Normalized rectangle of the rubber-band selection in canvas pixels; reset to default
        /// (empty) when the selection completes.
        /// </summary>
        public IReactiveProperty<Rect> RangeSelectBox { get; } = new ReactivePropertySlim<Rect>();

        public ReactiveCommand<MouseWheelEventArgs> ScrollTimelineCommand { get; } = new();

        /// <summary>
        /// コンテキストメニューを開いたときのカーソル位置
        /// </summary>
        public IReactiveProperty<Point> TimelineCursorPosition { get; } = new ReactivePropertySlim<Point>();
        /// <summary>
        /// 右クリックして開いたコンテキストメニューを開いたときのカーソル位置
        /// </summary>
        public IReactiveProperty<Point> TimelineCursorPositionWhenRightClick { get; } = new ReactivePropertySlim<Point>();

        /// <summary>
        /// While true, the playhead leaving the viewport horizontally makes the view scroll to it.
        /// </summary>
        public IReactiveProperty<bool> IsPlaying { get; } = new ReactivePropertySlim<bool>();

        public ReactiveCommand ChangeDragAndScrollBehaviorModeToXOnlyCommand { get; } = new();
        public ReactiveCommand ChangeDragAndScrollBehaviorModeToBothCommand { get; } = new();
        /// <summary>
        /// Read by the drag and scroll behavior; middle-button panning sets it to None and range
        /// selection restores Both.
        /// </summary>
        public IReactiveProperty<DragAndScrollBehaviorMode> DragAndScrollBehaviorMode { get; }
            = new ReactivePropertySlim<DragAndScrollBehaviorMode>(Views.Behaviors.DragAndScrollBehaviorMode.Both);

        /// <summary>
        /// リピート再生が有効か
        /// 再生終了した後に、このプロパティがtrueの場合、からタイムラインの先頭に戻る
        /// </summary>
        public IReadOnlyReactiveProperty<bool> IsRepeatPlayEnabled { get; }

        /// <summary>
        /// フレーム0からでなく、この位置から再生を開始するTimeSpan
        /// </summary>
        public ReactivePropertySlim<TimeSpan> PlayFrom { get; } = new();

        /// <summary>
        /// 再生位置
        /// </summary>
        public IReadOnlyReactiveProperty<double> PlayFromX { get; }

        /// <summary>
        /// レベルメーター
        /// </summary>
        public ReactiveProperty<SoundLevelMeter> LevelMeter { get; } = new();

        /// <summary>
        /// Synchronized both ways with the zoom setting; the value is a percentage, so 100 means
        /// one pixel per frame.
        /// </summary>
        public IReactiveProperty<double> TimelineZoom { get; }

        public ToolBarViewModel ToolBar { get; }

        public AddTemplateContextMenuViewModel AddTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddVoiceItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddTextItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddVideoItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddAudioItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddImageItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddShapeItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddTachieItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddFaceItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddEffectItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddTransitionItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddSceneItemItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddFrameBufferItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddGroupItemTemplateContextMenuViewModel { get; }
        public AddTemplateContextMenuViewModel AddSceneTimelineTemplateContextMenuViewModel { get; }

        /// <summary>
        /// Open state for a template context menu, bound by the view; the other
        /// Is...TemplateMenuOpened properties follow the same pattern.
        /// </summary>
        public bool IsTemplateMenuOpened
        {
            get => isTemplateMenuOpened;
            set => Set(ref isTemplateMenuOpened, value);
        }
        bool isTemplateMenuOpened;

        public bool IsVoiceTemplateMenuOpened
        {
            get => isVoiceTemplateMenuOpened;
            set => Set(ref isVoiceTemplateMenuOpened, value);
        }
        bool isVoiceTemplateMenuOpened;

        public bool IsTextTemplateMenuOpened
        {
            get => isTextTemplateMenuOpened;
            set => Set(ref isTextTemplateMenuOpened, value);
        }
        bool isTextTemplateMenuOpened;

        public bool IsVideoTemplateMenuOpened
        {
            get => isVideoTemplateMenuOpened;
            set => Set(ref isVideoTemplateMenuOpened, value);
        }
        bool isVideoTemplateMenuOpened;

        public bool IsImageTemplateMenuOpened
        {
            get => isImageTemplateMenuOpened;
            set => Set(ref isImageTemplateMenuOpened, value);
        }
        bool isImageTemplateMenuOpened;

        public bool IsAudioTemplateMenuOpened
        {
            get => isAudioTemplateMenuOpened;
            set => Set(ref isAudioTemplateMenuOpened, value);
        }
        bool isAudioTemplateMenuOpened;

        public bool IsShapeTemplateMenuOpened
        {
            get => isShapeTemplateMenuOpened;
            set => Set(ref isShapeTemplateMenuOpened, value);
        }
        bool isShapeTemplateMenuOpened;

        public bool IsEffectTemplateMenuOpened
        {
            get => isEffectTemplateMenuOpened;
            set => Set(ref isEffectTemplateMenuOpened, value);
        }
        bool isEffectTemplateMenuOpened;

        public bool IsTransitionTemplateMenuOpened
        {
            get => isTransitionTemplateMenuOpened;
            set => Set(ref isTransitionTemplateMenuOpened, value);
        }
        bool isTransitionTemplateMenuOpened;

        public bool IsFrameBufferTemplateMenuOpened
        {
            get => isFrameBufferTemplateMenuOpened;
            set => Set(ref isFrameBufferTemplateMenuOpened, value);
        }
        bool isFrameBufferTemplateMenuOpened;

        public bool IsGroupTemplateMenuOpened
        {
            get => isGroupTemplateMenuOpened;
            set => Set(ref isGroupTemplateMenuOpened, value);
        }
        bool isGroupTemplateMenuOpened;

        public bool IsTachieTemplateMenuOpened
        {
            get => isTachieTemplateMenuOpened;
            set => Set(ref isTachieTemplateMenuOpened, value);
        }
        bool isTachieTemplateMenuOpened;

        public bool IsFaceTemplateMenuOpened
        {
            get => isFaceTemplateMenuOpened;
            set => Set(ref isFaceTemplateMenuOpened, value);
        }
        bool isFaceTemplateMenuOpened;

        /// <summary>
        /// 追加する音声のキャラクター
        /// </summary>
        public IReactiveProperty<Character?> CurrentCharacter { get; }

        /// <summary>
        /// Read-only mirror of the character list in the character settings; it tracks adds and
        /// removes there.
        /// </summary>
        public ReadOnlyReactiveCollection<Character> Characters { get; }

        /// <summary>
        /// True only when the line text is non-empty; starts false before any text is typed.
        /// </summary>
        public IReadOnlyReactiveProperty<bool> IsAddVoiceCommandEnabled { get; }

        /// <summary>
        /// 追加する音声のパラメーター
        /// </summary>
        public IReadOnlyReactiveProperty<AddVoiceItemCommandParameter> AddVoiceItemCommandParameter { get; }

        /// <summary>
        /// 追加する音声のセリフ
        /// </summary>
        public IReactiveProperty<string?> Serif { get; } = new ReactivePropertySlim<string?>();

        /// <summary>
        /// 追加する音声のデコレーション
        /// </summary>
        public IReactiveProperty<ImmutableList<TextDecoration>> Decorations { get; } = new ReactivePropertySlim<ImmutableList<TextDecoration>>();

        /// <summary>
        /// 音声追加モード
        /// </summary>
        public IReactiveProperty<Settings.AddVoiceMode> AddVoiceMode { get; }

        /// <summary>
        /// セリフテキストボックスを空にするコマンド
        /// </summary>
        public ReactiveCommand<KeyEventArgs> ClearSerifTextCommand { get; } = new();

        /// <summary>
        /// AIでセリフ生成中か
        /// </summary>
        public ReactiveProperty<bool> IsAITextGenerating { get; } = new();
        /// <summary>
        /// Lets the view model ask the view to move keyboard focus without referencing the control.
        /// </summary>
        public FocusBehavior.FocusService FocusService { get; } = new();

        public AsyncAwaitStatus AsyncAwaitStatus { get; }

        public Guid ID => timeline.ID;
        /// <summary>
        /// Change notification for this property is forwarded from the timeline in
        /// Timeline_PropertyChanged.
        /// </summary>
        public string Name => this.timeline.Name;
        readonly Scene scene;
        readonly Timeline timeline;

        /// <summary>
        /// Order matters here: CanvasWidth and CanvasHeight are assigned before the handlers and
        /// scroll helpers that read them can run, and maxLayer exists before CanvasHeight and the
        /// layer-line handler use it.
        /// </summary>
        public TimelineViewModel(Scene scene, UndoRedoManager undoRedoManager, AsyncAwaitStatus asyncAwaitStatus)
        {
            this.scene = scene;
            timeline = scene.Timeline;
            // Unsubscribed in Dispose, because the timeline can outlive this view model.
            timeline.PropertyChanged += Timeline_PropertyChanged;
            AsyncAwaitStatus = asyncAwaitStatus;

            // Two-way binding to the settings object; disposing it ends the synchronization.
            TimelineZoom = SettingsBase<Settings.YMMSettings>.Default.ToReactivePropertyAsSynchronized(x => x.TimelineZoom).AddTo(disposer);

            ToolBar = new ToolBarViewModel().AddTo(disposer);

            // One template menu per item group; None is the unfiltered menu.
            AddTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.None).AddTo(disposer);
            AddVoiceItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.VoiceItem).AddTo(disposer);
            AddTextItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.TextItem).AddTo(disposer);
            AddVideoItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.VideoItem).AddTo(disposer);
            AddAudioItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.AudioItem).AddTo(disposer);
            AddImageItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.ImageItem).AddTo(disposer);
            AddShapeItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.ShapeItem).AddTo(disposer);
            AddTachieItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.TachieItem).AddTo(disposer);
            AddFaceItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.TachieFaceItem).AddTo(disposer);
            AddEffectItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.EffectItem).AddTo(disposer);
            AddTransitionItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.TransitionItem).AddTo(disposer);
            AddSceneItemItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.SceneItem).AddTo(disposer);
            AddFrameBufferItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.FrameBufferItem).AddTo(disposer);
            AddGroupItemTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.GroupItem).AddTo(disposer);
            AddSceneTimelineTemplateContextMenuViewModel = new AddTemplateContextMenuViewModel(Settings.ItemTemplateGroup.SceneTimeline).AddTo(disposer);

            // Two-way binding, so choosing a character here updates the character settings and the
            // reverse.
            CurrentCharacter = Settings.CharacterSettings.Default.ToReactivePropertyAsSynchronized(x => x.CurrentCharacter).AddTo(disposer);

            Characters = Settings.CharacterSettings.Default.Characters.ToReadOnlyReactiveCollection().AddTo(disposer);

            AddVoiceMode = Settings.YMMSettings.Default.ToReactivePropertyAsSynchronized(x => x.AddVoiceMode).AddTo(disposer);

            // Clears both the line text and its decorations so the next voice item starts plain.
            ClearSerifTextCommand.Subscribe(x =>
            {
                Serif.Value = null;
                Decorations.Value = [];
            }).AddTo(disposer);

            // Shared by all item view models so that hovering one item can highlight the others in
            // the same group.
            var mouseOveredItemGroupID = new ReactivePropertySlim<int>();

            // Number of layer rows to show, recomputed when the timeline's highest used layer, the
            // layer height, the viewport top or height, or the highest layer with custom settings
            // changes; equal results are filtered out.
            var itemsObservable = timeline
                .ObserveProperty(x => x.MaxLayer, true)
                .CombineLatest(
                    SettingsBase<Settings.YMMSettings>.Default.ObserveProperty(x => x.LayerHeight, true),
                    Viewport
                        .Select(x => x.Top)
                        .DistinctUntilChanged(),
                    Viewport
                        .Select(x => x.Height)
                        .DistinctUntilChanged(),
                    timeline.LayerSettings.ObserveProperty(x => x.MaxLayer, true),
                    (maxLayer, layerHeight, top, viewportHeight, maxCustomizedLayer)
                        => CalculateMaxLayer(maxLayer, layerHeight, top, viewportHeight, maxCustomizedLayer))
                .DistinctUntilChanged();
            // Adds one viewport's worth of rows plus one beyond the highest used layer, capped at
            // 1000. Example: maxLayer 5, maxCustomizedLayer 3, viewport height 310, layer height
            // 50 gives 5 + 6.2 + 1 = 12.2, truncated to 12.
            int CalculateMaxLayer(int maxLayer, int layerHeight, double viewportTop, double viewportHeight, int maxCustomizedLayer)
            {
                return (int)Math.Min(1000, Math.Max(maxLayer, maxCustomizedLayer) + viewportHeight / layerHeight + 1);
            }

            // Seeded with the value computed synchronously from the current state so the property
            // is valid before the pipeline first emits.
            var maxLayer = itemsObservable.ToReadOnlyReactivePropertySlim(CalculateMaxLayer(timeline.MaxLayer, SettingsBase<Settings.YMMSettings>.Default.LayerHeight, Viewport.Value.Top, Viewport.Value.Height, timeline.LayerSettings.MaxLayer)).AddTo(disposer);

            // Adds one viewport width past the end so the last frame can be scrolled to the left
            // edge. Example: length 300 at zoom 200 with an 800 px viewport gives 600 + 800 =
            // 1400; a length of 1 gives just the viewport width.
            CanvasWidth = timeline
                .ObserveProperty(x => x.Length, true)
                .CombineLatest(TimelineZoom, Viewport, (length, zoom, vp) =>
                length == 1 ? vp.Width : (length * zoom / 100) + vp.Width)
                .ToReadOnlyReactivePropertySlim(0)
                .AddTo(disposer);
            // Height of all layer rows: layer height times the row count from maxLayer.
            CanvasHeight = SettingsBase<Settings.YMMSettings>.Default
                .ObserveProperty(x => x.LayerHeight, true)
                .CombineLatest(maxLayer, (height, max) => (double)height * max)
                .ToReadOnlyReactivePropertySlim(0).AddTo(disposer);
            CanvasEndLineX = timeline.ObserveProperty(x => x.Length, true)
                .CombineLatest(TimelineZoom, (length, zoom) => (length * zoom / 100))
                .ToReadOnlyReactivePropertySlim(0)
                .AddTo(disposer);
            // Example: frame 120 at zoom 50 gives 60 px.
            CurrentPositionX = timeline.ObserveProperty(x => x.CurrentFrame, true)
                .CombineLatest(TimelineZoom, (frame, zoom) => frame * zoom / 100)
                .ToReadOnlyReactivePropertySlim(0)
                .AddTo(disposer);

            // Shared by the range selection and middle-drag handlers, so ending a middle drag
            // during a range selection does not reset the drag mode.
            var isRectSelecting = false;
            // Range selection starts; the mode is set to Both so the selection can extend in both
            // directions.
            BeginSelectRangeCommand.Subscribe(arg =>
            {
                // 範囲選択開始
                isRectSelecting = true;
                DragAndScrollBehaviorMode.Value = Views.Behaviors.DragAndScrollBehaviorMode.Both;
                arg.Handled = true;
            }).AddTo(disposer);
            // Rebuilds a rectangle with positive size from the start point and a possibly negative
            // delta. Example: DragFrom.X 100, Delta.X -40 gives X 60, width 40.
            SelectRangeCommand.Subscribe(arg =>
            {
                if (!arg.IsDragged) return;
                RangeSelectBox.Value = new Rect(
                    Math.Min(arg.DragFrom.X, arg.DragFrom.X + arg.Delta.X),
                    Math.Min(arg.DragFrom.Y, arg.DragFrom.Y + arg.Delta.Y),
                    Math.Abs(arg.Delta.X),
                    Math.Abs(arg.Delta.Y));
            }).AddTo(disposer);
            // Converts the dragged rectangle to frame and layer bounds, selects the items between
            // them and clears the box.
            CompleteSelectRangeCommand.Subscribe(arg =>
            {
                if (!arg.IsDragged) return;
                // 範囲選択終了
                isRectSelecting = false;
                // Pixels to frames uses the inverse of the zoom formula. Example: x 250 at zoom 50
                // gives 500; layers truncate, so y 130 with height 50 gives layer 2.
                var frameFrom = (int)(arg.DragFrom.X / Settings.YMMSettings.Default.TimelineZoom * 100);
                var frameTo = (int)((arg.DragFrom.X + arg.Delta.X) / Settings.YMMSettings.Default.TimelineZoom * 100);
                var layerFrom = (int)(arg.DragFrom.Y / Settings.YMMSettings.Default.LayerHeight);
                var layerTo = (int)((arg.DragFrom.Y + arg.Delta.Y) / Settings.YMMSettings.Default.LayerHeight);
                (frameFrom, frameTo) = (Math.Min(frameFrom, frameTo), Math.Max(frameFrom, frameTo));
                (layerFrom, layerTo) = (Math.Min(layerFrom, layerTo), Math.Max(layerFrom, layerTo));
                // Bounds are swapped into ascending order first, so dragging left or up gives the
                // same selection as dragging right or down.
                timeline.SelectBetweenItems(frameFrom, layerFrom, frameTo, layerTo);

                // An empty box hides the rubber band in the view.
                RangeSelectBox.Value = default;
                DragAndScrollBehaviorMode.Value = Views.Behaviors.DragAndScrollBehaviorMode.Both;
                arg.Handled = true;
            }).AddTo(disposer);

            // Middle-button pan starts: mode None stops the behavior's own scrolling while panning
            // by hand.
            DragMiddleStartCommand.Subscribe(arg =>
            {
                DragAndScrollBehaviorMode.Value = Views.Behaviors.DragAndScrollBehaviorMode.None;
                arg.Cursor = Cursors.ScrollAll;
                arg.Handled = true;
            }).AddTo(disposer);
            // Moving the pointer right moves the viewport left, so the delta is subtracted; each
            // axis is clamped between 0 and the canvas size minus the viewport size.
            DragMiddleDeltaCommand.Subscribe(arg =>
            {
                var delta = arg.Delta;
                var scrollX = Math.Clamp(Viewport.Value.X - delta.X, 0, CanvasWidth.Value - Viewport.Value.Width);
                var scrollY = Math.Clamp(Viewport.Value.Y - delta.Y, 0, CanvasHeight.Value - Viewport.Value.Height);
                Viewport.Value = new(scrollX, scrollY, Viewport.Value.Width, Viewport.Value.Height);
            }).AddTo(disposer);
            // Restores Both only when no range selection is in progress, because that selection
            // still needs its own mode.
            DragMiddleEndCommand.Subscribe(arg =>
            {
                if (!isRectSelecting)
                {
                    DragAndScrollBehaviorMode.Value = Views.Behaviors.DragAndScrollBehaviorMode.Both;
                }
                arg.Cursor = Cursors.Arrow;
                arg.Handled = true;
            }).AddTo(disposer);

            // Keeps Items in step with the model's item list by set difference: view models for
            // unchanged items keep their instances and order, and new ones go at the end.
            timeline
                .ObserveProperty(x => x.Items)
                .Subscribe(items =>
                {
                    var addedItems = items.Except(Items.Select(x => x.Item)).ToImmutableList();
                    var removed = Items.Select(x => x.Item).Except(items).ToImmutableList();

                    {
                        // Each new item view model gets the shared hover group ID, the viewport
                        // and the undo manager, and is owned by disposer.
                        var added = addedItems.Select(item => new TimelineItemViewModel(timeline, scene.Scenes, item, mouseOveredItemGroupID, Viewport, undoRedoManager)).ToImmutableList();

                        foreach (var item in added)
                        {
                            disposer.Add(item);
                        }

                        // Removing from the CompositeDisposable also disposes the view model of a
                        // deleted item.
                        foreach (var item in Items.Where(x => removed.Contains(x.Item)))
                        {
                            disposer.Remove(item);
                        }

                        Items = [.. Items.Where(x => !removed.Contains(x.Item)), .. added];
                    }
                    {
                        // Only group items get a background view model; removed ones are found by
                        // the model item they wrap.
                        var addedGroups = addedItems.OfType<GroupItem>().Select(group => new TimelineItemBackgroundViewModel(timeline, group)).ToImmutableList();
                        var removedGroups = ItemBackgrounds.Where(x => removed.Contains(x.Item)).ToImmutableList();


                        foreach (var item in addedGroups)
                        {
                            disposer.Add(item);
                        }

                        foreach (var item in removedGroups)
                        {
                            disposer.Remove(item);
                        }

                        ItemBackgrounds = [.. ItemBackgrounds.Except(removedGroups), .. addedGroups];
                    }
                }).AddTo(disposer);

            // Gap view models between neighboring items, recomputed on item list changes, on each
            // undo command creation, undo and redo (edits that move items without replacing the
            // list), and on viewport, zoom, layer height or visibility changes.
            timeline
                .ObserveProperty(x => x.Items, true)
                .CombineLatest(
                    Observable.FromEvent<EventHandler, EventArgs>(
                        h => (sender, e) => h(e),
                        h => undoRedoManager.UndoRedoCommandCreated += h,
                        h => undoRedoManager.UndoRedoCommandCreated -= h
                        )
                        .Select(x => new object())
                        .ToReadOnlyReactivePropertySlim()
                        .AddTo(disposer),
                    Observable.FromEvent<EventHandler, EventArgs>(
                        h => (sender, e) => h(e),
                        h => undoRedoManager.Undoed += h,
                        h => undoRedoManager.Undoed -= h
                        )
                        .Select(x => new object())
                        .ToReadOnlyReactivePropertySlim()
                        .AddTo(disposer),
                    Observable.FromEvent<EventHandler, EventArgs>(
                        h => (sender, e) => h(e),
                        h => undoRedoManager.Redoed += h,
                        h => undoRedoManager.Redoed -= h
                        )
                        .Select(x => new object())
                        .ToReadOnlyReactivePropertySlim()
                        .AddTo(disposer),
                    Viewport,
                    SettingsBase<Settings.YMMSettings>.Default.ObserveProperty(x => x.TimelineZoom, true),
                    SettingsBase<Settings.YMMSettings>.Default.ObserveProperty(x => x.LayerHeight, true),
                    SettingsBase<Settings.YMMSettings>.Default.ObserveProperty(x => x.DeleteItemSpaceUIVisibility, true),
                    (items, a, b, c, vp, zoom, layerHeight, visibility) => (items, vp, zoom, layerHeight, visibility))
                .Subscribe(pair =>
                {
                    var (items, vp, zoom, layerHeight, visibility) = pair;
                    // When the gap UI is disabled in settings, the list is emptied and nothing
                    // else is computed.
                    if(Settings.YMMSettings.Default.GetDeleteItemSpaceUIVisibility() == Settings.DeleteItemSpaceUIVisibility.Disabled)
                    {
                        Spaces = Spaces.Clear();
                        return;
                    }
                    // Visible frame and layer range. Example: viewport left 200, right 1000 at
                    // zoom 200 gives frames 100 to 500; top 0, bottom 300 at height 50 gives
                    // layers 0 to 6.
                    var frameFrom = (int)(vp.Left / zoom * 100);
                    var frameTo = (int)(vp.Right / zoom * 100);
                    var layerFrom = (int)(vp.Top / layerHeight);
                    var layerTo = (int)(vp.Bottom / layerHeight);
                    // Per visible layer, among items ending at or after the right-edge frame, the
                    // one that starts earliest, so a neighbor past the right edge takes part in
                    // pairing.
                    var left = items
                    .Where(x => frameTo <= x.Frame + x.Length)
                    .Where(x => layerFrom <= x.Layer && x.Layer <= layerTo)
                        .GroupBy(x => x.Layer).Select(x => x.MinBy(x => x.Frame)!);
                    // Per visible layer, among items ending at or before the left-edge frame, the
                    // one that ends latest: the nearest neighbor to the left of the viewport.
                    var right = items
                        .Where(x => x.Frame + x.Length <= frameFrom)
                        .Where(x => layerFrom <= x.Layer && x.Layer <= layerTo)
                        .GroupBy(x => x.Layer).Select(x => x.MaxBy(x => x.Frame + x.Length)!);

                    // Visible items plus those edge neighbors, without duplicates, ordered by
                    // start frame so consecutive items in a layer are adjacent.
                    var sorted = items
                        .Where(x => frameFrom <= x.Frame + x.Length && x.Frame <= frameTo)
                        .Where(x => layerFrom <= x.Layer && x.Layer <= layerTo)
                        .Concat(left)
                        .Concat(right)
                        .Distinct()
                        .OrderBy(x => x.Frame)
                        .ToImmutableList();

                    // Per layer, a leading null is zipped against the items, so [a, b, c] gives
                    // pairs (null, a), (a, b), (b, c); the first pair is the gap before the first
                    // item.
                    var pairs = sorted.GroupBy(x => x.Layer).Select(x => new IItem[1].Concat(x).Zip(x)).SelectMany(x => x).ToImmutableList();

                    // Pairs are compared by item reference; a gap view model whose left and right
                    // items are unchanged is kept rather than recreated.
                    var newPairs = pairs.Where(x => !Spaces.Any(y => y.LeftItem == x.Item1 && y.RightItem == x.Item2)).ToImmutableList();
                    var removedPairs = Spaces.Where(x => !pairs.Any(y => x.LeftItem == y.Item1 && x.RightItem == y.Item2)).ToImmutableList();
                    var addedSpaces = newPairs.Select(x => new TimelineItemSpaceViewModel(x.Item1, x.Item2, Viewport)).ToImmutableList();

                    foreach (var removed in removedPairs)
                    {
                        disposer.Remove(removed);
                    }
                    foreach (var added in addedSpaces)
                    {
                        disposer.Add(added);
                    }

                    Spaces = Spaces.RemoveRange(removedPairs).AddRange(addedSpaces);
                }).AddTo(disposer);

            var mouseOveredLayerIndex = new ReactiveProperty<int>();
            // Grows or shrinks the layer lines and labels to the row count; both lists change
            // together and always from the end, so index i stays layer i.
            maxLayer.Subscribe(layerCount =>
            {
                while (this.LayerLines.Count > layerCount)
                {
                    var removedLayerLine = LayerLines.Last();
                    LayerLines.Remove(removedLayerLine);
                    disposer.Remove(removedLayerLine);

                    var removedLayerLabel = LayerLabels.Last();
                    LayerLabels.Remove(removedLayerLabel);
                    disposer.Remove(removedLayerLabel);
                }

                while (this.LayerLines.Count < layerCount)
                {
                    var next = this.LayerLines.Count;
                    // The index is the layer number, and the shared hover index lets line and
                    // label highlight the same layer.
                    LayerLines.Add(new TimelineLayerLineViewModel(next, Viewport, timeline, mouseOveredLayerIndex).AddTo(disposer));
                    LayerLabels.Add(new TimelineLayerLabelItemViewModel(timeline, next, undoRedoManager, mouseOveredLayerIndex).AddTo(disposer));
                }
            }).AddTo(disposer);

            // Read-only mirror of the repeat playback setting.
            IsRepeatPlayEnabled = SettingsBase<Settings.YMMSettings>.Default.ObserveProperty(x => x.IsRepeatPlayEnabled, true).ToReadOnlyReactivePropertySlim().AddTo(disposer);

            // Recomputed only when PlayFrom emits; zoom is sampled at that moment. Example: a
            // start at frame 300 with zoom 50 gives 150 px.
            PlayFromX = PlayFrom.WithLatestFrom(
                    SettingsBase<Settings.YMMSettings>.Default.ObserveProperty(x => x.TimelineZoom, true),
                    (timespan, zoom) => timeline.VideoInfo.GetFrameFrom(timespan) * zoom / 100d)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            // Only the horizontal offset, without repeats, so vertical scrolling does not update
            // the scale and vertical lines.
            var viewportX = Viewport
                .Select(x => x.X)
                .DistinctUntilChanged()
                .ToReadOnlyReactiveProperty()
                .AddTo(disposer);

            // The callback lets the scale scroll the timeline horizontally with the same clamping
            // as wheel scrolling.
            TimelineScale = new ReactivePropertySlim<TimelineScaleViewModel>(
                new TimelineScaleViewModel(
                    timeline,
                    viewportX,
                    x =>
                    {
                        TimelineHorizontalScroll(x);
                    },
                    undoRedoManager,
                    IsPlaying,
                    PlayFromX
                ).AddTo(disposer)
                ).AddTo(disposer);

            VerticalLines = new TimelineVerticalLinesViewModel(
                timeline,
                viewportX,
                Viewport
                ).AddTo(disposer);

            // Mouse wheel over the timeline scrolls horizontally.
            ScrollTimelineCommand.Subscribe(arg =>
            {
                TimelineHorizontalScroll(arg);
            }).AddTo(disposer);

            // Copies vertical scroll to the layer label panel; the equality checks here and in the
            // reverse subscription below stop the two from updating each other endlessly.
            Viewport
                .Select(x => x.Y)
                .DistinctUntilChanged()
                .Subscribe(y =>
                {
                    var currentViewport = LayerLabelViewport.Value;
                    if (currentViewport.Y == y) return;

                    // The label panel does not scroll horizontally, so its X is always set to 0.
                    LayerLabelViewport.Value = new(
                        0,
                        y,
                        currentViewport.Width,
                        currentViewport.Height);
                })
                .AddTo(disposer);
            // Scrolling the label panel moves the timeline to the same Y.
            LayerLabelViewport.Select(x => x.Y)
                .DistinctUntilChanged()
                .Subscribe(y =>
                {
                    var currentViewport = Viewport.Value;
                    if (currentViewport.Y == y) return;

                    Viewport.Value = new(
                        currentViewport.X,
                        y,
                        currentViewport.Width,
                        currentViewport.Height);
                })
                .AddTo(disposer);

            // Keeps a point fixed on screen when zoom changes: the playhead if it is visible, else
            // the mouse position if inside the viewport, else the viewport center. Pairwise
            // supplies old and new zoom and skips the first value.
            TimelineZoom
                .Pairwise()
                .Subscribe(x =>
                {
                    var currentFramePositionX = timeline.CurrentFrame * x.OldItem / 100;
                    double offsetX;
                    int frameFrom;
                    var isPointerInViewport = false;
                    // Passing the viewport's own Y makes this a horizontal-only test.
                    if (Viewport.Value.Contains(currentFramePositionX, Viewport.Value.Y))
                    {
                        offsetX = currentFramePositionX - Viewport.Value.Left;
                        frameFrom = timeline.CurrentFrame;
                    }
                    else if (Viewport.Value.Contains(TimelineCursorPosition.Value))
                    {
                        offsetX = TimelineCursorPosition.Value.X - Viewport.Value.Left;
                        frameFrom = (int)(TimelineCursorPosition.Value.X / x.OldItem * 100);
                        isPointerInViewport = true;
                    }
                    else
                    {
                        offsetX = Viewport.Value.Width / 2;
                        frameFrom = (int)((Viewport.Value.Left + offsetX) / x.OldItem * 100);
                    }
                    // Example: playhead at frame 100, old zoom 100, viewport left 0 gives offset
                    // 100; new zoom 200 puts the frame at 200 px, so scrolling to 100 keeps it 100
                    // px from the left edge.
                    var offsetFrameX = frameFrom * x.NewItem / 100d;
                    var scrollX = offsetFrameX - offsetX;
                    TimelineHorizontalScroll(scrollX);
                    if (isPointerInViewport)
                    {
                        // The stored mouse position is in canvas pixels, so it moves with the
                        // rescaled canvas to stay under the same frame.
                        TimelineCursorPosition.Value = new(scrollX + offsetX, TimelineCursorPosition.Value.Y);
                    }
                }).AddTo(disposer);

            // Keeps the same top layer when layer height changes. Example: Y 300 at old height 50
            // is layer 6, which scrolls to 360 at height 60, clamped by ScrollLayer.
            SettingsBase<Settings.YMMSettings>.Default.ObserveProperty(x => x.LayerHeight, true)
                .Pairwise()
                .Subscribe(pair =>
                {
                    var viewportLayer = (int)Math.Round(Viewport.Value.Y / pair.OldItem);
                    ScrollLayer(viewportLayer);
                }).AddTo(disposer);

            // During playback, whenever the playhead is outside the viewport horizontally, scrolls
            // so it lands at the left edge; the scroll is marshalled onto the UI dispatcher.
            IsPlaying
            .CombineLatest(
                Viewport,
                CurrentPositionX,
                (isPlaying, viewport, currentPositionX) => (isPlaying, viewport, currentPositionX))
            .Where(x => x.isPlaying)
            .Where(x => !x.viewport.Contains(x.currentPositionX, x.viewport.Y))
            .Select(x => x.currentPositionX)
                .DistinctUntilChanged()
                .ObserveOnUIDispatcher()
                .Subscribe(x =>
                {
                    TimelineHorizontalScroll(x);
                }).AddTo(disposer);

            // Starts false so the add voice command is disabled until text is typed.
            IsAddVoiceCommandEnabled = Serif.Select(x => !string.IsNullOrEmpty(x))
                .ToReadOnlyReactivePropertySlim(false)
                .AddTo(disposer);

            // Rebuilt whenever the line text, character, vertical scroll, layer height or
            // decorations change; the target layer is the top visible one. Example: Y 250 with
            // height 50 gives layer 5.
            AddVoiceItemCommandParameter = Serif
                .CombineLatest(CurrentCharacter, Viewport.Select(x => x.Y).DistinctUntilChanged(), SettingsBase<Settings.YMMSettings>.Default.ObserveProperty(x => x.LayerHeight, true), Decorations, (serif, character, y, layerHeight, decorations) => new AddVoiceItemCommandParameter(-1, (int)(y / layerHeight), character, serif, decorations))
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            // Restricts the drag and scroll behavior to horizontal movement.
            ChangeDragAndScrollBehaviorModeToXOnlyCommand.Subscribe(() =>
                DragAndScrollBehaviorMode.Value = Views.Behaviors.DragAndScrollBehaviorMode.XOnly
            ).AddTo(disposer);
            ChangeDragAndScrollBehaviorModeToBothCommand.Subscribe(() =>
                DragAndScrollBehaviorMode.Value = Views.Behaviors.DragAndScrollBehaviorMode.Both
            ).AddTo(disposer);
        }

        /// <summary>
        /// Forwards only name changes, since Name is the only timeline value this class re-exposes
        /// as a plain property.
        /// </summary>
        private void Timeline_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(Timeline.Name))
            {
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Both edges count as inside. Example: frame 400 at zoom 50 is 200 px, inside a viewport
        /// spanning 100 to 300.
        /// </summary>
        public bool ContainFrameInViewport(int frame)
        {
            var i = frame * SettingsBase<Settings.YMMSettings>.Default.TimelineZoom / 100d;
            return Viewport.Value.Left <= i && i <= Viewport.Value.Right;
        }

        /// <summary>
        /// Puts the frame at the left edge, subject to the clamp in TimelineHorizontalScroll.
        /// </summary>
        public void ScrollFrame(int frame)
        {
            var i = frame * SettingsBase<Settings.YMMSettings>.Default.TimelineZoom / 100d;
            TimelineHorizontalScroll(i);
        }
        /// <summary>
        /// A positive wheel delta moves the view toward earlier frames. Example: delta 120 at X 500
        /// scrolls to 380.
        /// </summary>
        private void TimelineHorizontalScroll(MouseWheelEventArgs arg)
        {
            TimelineHorizontalScroll(Viewport.Value.X - arg.Delta);
        }
        /// <summary>
        /// Clamps to 0 and the canvas width minus the viewport width, and skips the update when the
        /// position is unchanged to avoid a redundant notification and the pipelines it would
        /// trigger.
        /// </summary>
        private void TimelineHorizontalScroll(double x)
        {
            var vp = Viewport.Value;
            x = Math.Max(0, Math.Min(x, CanvasWidth.Value - Viewport.Value.Width));
            if (vp.X == x)
            {
                return;
            }

            Viewport.Value = new(x, vp.Y, vp.Width, vp.Height);
        }
        /// <summary>
        /// Moves the view down one layer row from the current top layer.
        /// </summary>
        public void ScrollToLowerLayer()
        {
            var layer = GetCurrentLayer() + 1;
            ScrollLayer(layer);
        }

        public void ScrollToHigherLayer()
        {
            var layer = GetCurrentLayer() - 1;
            ScrollLayer(layer);
        }

        /// <summary>
        /// Top visible layer, truncated. Example: Y 130 with height 50 gives 2.
        /// </summary>
        private int GetCurrentLayer()
        {
            var height = SettingsBase<Settings.YMMSettings>.Default.LayerHeight;
            var layer = (int)(Viewport.Value.Y / height);
            return layer;
        }
        /// <summary>
        /// Negative layers become 0, and Y is capped so the viewport does not scroll past the last
        /// row; X and size stay as they are.
        /// </summary>
        private void ScrollLayer(int layer)
        {
            layer = Math.Max(0, layer);

            var vp = Viewport.Value;
            Viewport.Value = new(new(vp.X, Math.Min(layer * SettingsBase<Settings.YMMSettings>.Default.LayerHeight, CanvasHeight.Value - vp.Height)), vp.Size);
        }

        /// <summary>
        /// Scrolls just enough to bring the item into view, first vertically, then horizontally;
        /// nothing moves on an axis where the item already fits.
        /// </summary>
        public void ScrollToItem(IItem item)
        {
            var timelineZoom = SettingsBase<Settings.YMMSettings>.Default.TimelineZoom;
            var layerHeight = SettingsBase<Settings.YMMSettings>.Default.LayerHeight;

            var vp = Viewport.Value;
            var viewportGridFrom = (int)(vp.X / timelineZoom * 100);
            var viewportGridTo = (int)((vp.X + vp.Width) / timelineZoom * 100);
            var viewportLayerFrom = (int)(vp.Y / layerHeight);
            // Last fully visible layer. Example: Y 0, height 300, layer height 50 gives layers 0
            // to 5.
            var viewportLayerTo = Math.Max(0, (int)((vp.Y + vp.Height) / layerHeight) - 1);
            if (item.Layer < viewportLayerFrom)
            {
                ScrollLayer(item.Layer);
            }
            else if (viewportLayerTo < item.Layer)
            {
                // Puts the item on the last fully visible row. Example: visible 0 to 5 and item
                // layer 9 scrolls to layer 4, showing 4 to 9.
                ScrollLayer(item.Layer - (viewportLayerTo - viewportLayerFrom));
            }

            // An item ending at or before the left edge is scrolled to its start; one starting at
            // or after the right edge is scrolled so its end meets the right edge.
            if (item.Frame + item.Length <= viewportGridFrom)
            {
                ScrollFrame(item.Frame);
            }
            else if (viewportGridTo <= item.Frame)
            {
                // Example: zoom 100, viewport 0 to 500 px, so frames 0 to 500; an item at frame
                // 600 with length 100 scrolls to frame 200, showing 200 to 700.
                ScrollFrame(item.Frame + item.Length - (viewportGridTo - viewportGridFrom));
            }

        }

        /// <summary>
        /// Moves the selection to the nearest earlier item on the same layer, else to an earlier
        /// item on the closest layer, latest first; nothing happens without a selection or a
        /// candidate.
        /// </summary>
        public void SelectLeftItem()
        {
            var currentItem = timeline.SelectedItem;
            if (currentItem is null) return;

            var item = timeline.Items
                .Where(x => x.Layer == currentItem.Layer && x.Frame < currentItem.Frame).OrderByDescending(x => x.Frame).FirstOrDefault()
                ??
                timeline.Items
                .Where(x => x.Frame < currentItem.Frame).OrderBy(x => Math.Abs(Math.Max(x.Layer - currentItem.Layer, int.MinValue + 1))).ThenByDescending(x => x.Frame).FirstOrDefault();

            if (item is null) return;
            // If the target is already selected, the multi-selection is kept with the target
            // placed first; otherwise it becomes the only selection.
            if (timeline.SelectedItems.Contains(item))
            {
                timeline.SelectItems(new[] { item }.Union(timeline.SelectedItems));
            }
            else
            {
                timeline.SelectItem(item);
            }
            ScrollToItem(item);
        }

        /// <summary>
        /// Mirror of SelectLeftItem toward later frames: the nearest later item on the same layer,
        /// else the earliest later item on the closest layer.
        /// </summary>
        public void SelectRightItem()
        {
            var currentItem = timeline.SelectedItem;
            if (currentItem is null) return;

            var item = timeline.Items
                .Where(x => x.Layer == currentItem.Layer && currentItem.Frame < x.Frame).OrderBy(x => x.Frame).FirstOrDefault()
                ??
                timeline.Items
                .Where(x => currentItem.Frame < x.Frame).OrderBy(x => Math.Abs(Math.Max(x.Layer - currentItem.Layer, int.MinValue + 1))).ThenBy(x => x.Frame).FirstOrDefault();

            if (item is null) return;
            if (timeline.SelectedItems.Contains(item))
            {
                timeline.SelectItems(new[] { item }.Union(timeline.SelectedItems));
            }
            else
            {
                timeline.SelectItem(item);
            }
            ScrollToItem(item);
        }

        /// <summary>
        /// Looks on lower-numbered layers: prefers items that IntersectsWith reports as overlapping
        /// the current item's time range, taking the nearest layer and then the earliest.
        /// </summary>
        public void SelectUpItem()
        {
            var currentItem = timeline.SelectedItem;
            if (currentItem is null) return;

            var topItems = timeline.Items
                .Where(x => x.IntersectsWith(currentItem.Frame, currentItem.Length) && x.Layer < currentItem.Layer)
                .OrderByDescending(x => x.Layer)
                .ThenBy(x => x.Frame)
                .ToList();

            // Visible frame range, so among overlapping candidates one that is already on screen
            // is chosen first.
            var viewportFrame = (int)(Viewport.Value.X / TimelineZoom.Value * 100);
            var viewportLength = (int)(Viewport.Value.Width / TimelineZoom.Value * 100);


            // The last fallback takes items above that do not overlap in time, nearest layer
            // first, then the smallest gap between the two items.
            var item = topItems.Where(x => x.IntersectsWith(viewportFrame, viewportLength)).FirstOrDefault()
                ??
                topItems.FirstOrDefault()
                ??
                timeline.Items
                .Where(x => x.Layer < currentItem.Layer)
                .Where(x => x.Frame + x.Length <= currentItem.Frame || (currentItem.Frame + currentItem.Length) <= x.Frame)
                .OrderByDescending(x => x.Layer)
                .ThenBy(x => x.Frame + x.Length <= currentItem.Frame ? currentItem.Frame - (x.Frame + x.Length) : x.Frame - (currentItem.Frame + currentItem.Length))
                .FirstOrDefault();

            if (item is null) return;
            if (timeline.SelectedItems.Contains(item))
            {
                timeline.SelectItems(new[] { item }.Union(timeline.SelectedItems));
            }
            else
            {
                timeline.SelectItem(item);
            }
            ScrollToItem(item);
        }

        /// <summary>
        /// Mirror of SelectUpItem on higher-numbered layers, nearest layer first.
        /// </summary>
        public void SelectDownItem()
        {
            var currentItem = timeline.SelectedItem;
            if (currentItem is null) return;

            var topItems = timeline.Items
                .Where(x => x.IntersectsWith(currentItem.Frame, currentItem.Length) && x.Layer > currentItem.Layer)
                .OrderBy(x => x.Layer)
                .ThenBy(x => x.Frame)
                .ToList();

            var viewportFrame = (int)(Viewport.Value.X / TimelineZoom.Value * 100);
            var viewportLength = (int)(Viewport.Value.Width / TimelineZoom.Value * 100);


            var item = topItems.Where(x => x.IntersectsWith(viewportFrame, viewportLength)).FirstOrDefault()
                ??
                topItems.FirstOrDefault()
                ??
                timeline.Items
                .Where(x => x.Layer > currentItem.Layer)
                .Where(x => x.Frame + x.Length <= currentItem.Frame || (currentItem.Frame + currentItem.Length) <= x.Frame)
                .OrderBy(x => x.Layer)
                .ThenBy(x => x.Frame + x.Length <= currentItem.Frame ? currentItem.Frame - (x.Frame + x.Length) : x.Frame - (currentItem.Frame + currentItem.Length))
                .FirstOrDefault();

            if (item is null) return;
            if (timeline.SelectedItems.Contains(item))
            {
                timeline.SelectItems(new[] { item }.Union(timeline.SelectedItems));
            }
            else
            {
                timeline.SelectItem(item);
            }
            ScrollToItem(item);
        }

        /// <summary>
        /// Unhooks the timeline event, then disposes all subscriptions and child view models held
        /// in disposer.
        /// </summary>
        public void Dispose()
        {
            timeline.PropertyChanged -= Timeline_PropertyChanged;
            disposer.Dispose();
        }

        /// <summary>
        /// テキストボックスにフォーカスする
        /// </summary>
        internal void FocusToTextBox() => FocusService?.Focus();
    }
}
