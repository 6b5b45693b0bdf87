/*
 * Shows a timeline as a Direct2D preview inside a WinForms control hosted in WPF, and lets the
 * user move, rotate, resize and reshape items by dragging on it. BeginVideoTask starts a
 * background loop that builds the graphics devices, a TimelineSource and a swap-chain target. Each
 * pass applies pending drag edits through Edit, renders the frame at Position, overlays selection
 * frames and handles, and presents. Mouse handlers run on the UI thread and store drag state in
 * fields that Edit reads on the render thread; both sides lock TimelineItemRects, the per-item
 * rectangles the TimelineSource fills. Many events only set isTimelineChanged, which makes the
 * paused loop redraw; image export renders the current frame on separate devices.
 */
using System.Collections.Immutable;
using System.Drawing;
using System.Numerics;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Reactive.Bindings.Extensions;
using Vortice;
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.DXGI;
using Vortice.Mathematics;
using Vortice.WIC;
using WinFormsControl = System.Windows.Forms.Control;
using WinFormsCursor = System.Windows.Forms.Cursor;
using WinFormsCursors = System.Windows.Forms.Cursors;
using WinFormsMouseEventArgs = System.Windows.Forms.MouseEventArgs;
using WinFormsMouseEventHandler = System.Windows.Forms.MouseEventHandler;
using WinFormsHost = System.Windows.Forms.Integration.WindowsFormsHost;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.KanjiToYomi;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.UndoRedo;
using static Vortice.Direct2D1.D2D1;

#nullable enable

namespace YukkuriMovieMaker.Player
{
    /// <summary>
    /// Builds on TimelineAudioPlayer, reading its Position, IsPlaying, timeline and scenes, and
    /// wraps its play, stop and seek commands so that each one also restarts a crashed preview.
    /// </summary>
    internal class TimelineVideoPlayer : TimelineAudioPlayer
    {
        private readonly WinFormsHost host;
        /// <summary>
        /// Window handle of the child control, taken once in the constructor; the video task exits
        /// at once when it is zero.
        /// </summary>
        private readonly nint targetPtr;
        private readonly bool isEditable;
        private Task? videoTask;
        /// <summary>
        /// Polled by both loops of the video task. The End methods set it, wait for the task, then
        /// clear it so a later BeginVideoTask can run.
        /// </summary>
        private bool videoTask_canceled = false;
        private IGraphicsDevices? devices;
        private IGraphicsDevicesAndContext? devicesAndContext;
        private TimelineVideoPlayerRenderTargetResources? renderTarget;
        private TimelineVideoPlayerSelectionBorderResources? selectionBorderResources;
        private readonly DisposeCollector disposer = new();
        /// <summary>
        /// Held by the wheel, move, down and up handlers so that one mouse event is fully handled
        /// before the next one starts.
        /// </summary>
        private readonly Lock previewAreaLocker = new();
        public double SelectedBorderStrokeThickness { get; set; } = 1;
        /// <summary>
        /// Ratio of the host size to the video size. Video coordinates are divided by it to get
        /// screen size, so marker sizes divided by it keep a constant on-screen size.
        /// </summary>
        public float PreviewAreaZoom { get; private set; } = 1;
        private TimelineSource? timelineVideo;
        private ModifierKeys modifierKeys = ModifierKeys.None;
        private bool isMouseOverPreviewArea = false;
        private PreviewAreaDragMode editingMode = PreviewAreaDragMode.None;
        private IVideoItem? editingItem = null;
        private IVideoItem[] editingItems = [];
        /// <summary>
        /// Index among the key frame markers from GetKeyFrameMarkerPoints, where 0 is the start
        /// marker and the last is the end marker; -1 means no key frame drag.
        /// </summary>
        private int editingKeyFrameIndex = -1;
        private int editingResizePoint = -1;
        private int editingRotationPoint = -1;
        /// <summary>
        /// Draw point of the dragged item at mouse down. Move snapping offers it as a target, so
        /// the item can be snapped back to where it started.
        /// </summary>
        private Vector2 editStartDrawPosition;
        /// <summary>
        /// Compared with the cursor at mouse up. Only an exact match counts as a click, which is
        /// what allows a deferred selection change.
        /// </summary>
        private Vector2 editStartPoint;
        /// <summary>
        /// Reference point for the next Edit pass. Each pass advances it by the amount actually
        /// applied, so every pass turns only the new motion into a change.
        /// </summary>
        private Vector2 editingPoint;
        private ControllerPoint? editingControllerPoint = null;
        private Vector2 currentCursorPosition;
        /// <summary>
        /// Set by Move snapping in Edit and cleared at the start of every pass; DrawEditingItemRect
        /// draws a guide line at each value that is not null.
        /// </summary>
        private float? snapX = null;
        private float? snapY = null;
        /// <summary>
        /// True when mouse down hit an item that was already selected. The selection change then
        /// waits for mouse up, so dragging a selected group does not first collapse it.
        /// </summary>
        private bool isSelectOnMouseUpRequired = false;
        /// <summary>
        /// The last hover result from Child_MouseMove. Comparing against it lets moves that do not
        /// change the hover state skip a redraw.
        /// </summary>
        private IVideoItem? mouseOveredItem = null;
        private int mouseOveredKeyFrame = -1;
        private Vector3? mouseOveredControlPoint = null;
        private WinFormsCursor? mouseOveredPointCursor = null;
        /// <summary>
        /// Dirty flag for the paused render loop, which only redraws when this is set, the frame
        /// changed, or playback just stopped.
        /// </summary>
        private bool isTimelineChanged = false;
        /// <summary>
        /// Only one permit, so start and end of the video task never overlap.
        /// </summary>
        private readonly SemaphoreSlim taskBeginEndSemaphore = new(1);
        private UndoRedoManager UndoRedoManager { get; }

        private bool isCrashed = false;
        public bool IsCrashed
        {
            get => isCrashed;
            protected set
            {
                // Returning early on an equal value keeps bindings from being notified when
                // nothing changed.
                if (isCrashed == value) return;
                isCrashed = value;
                OnPropertyChanged(nameof(IsCrashed));
            }
        }

        public TimelineVideoPlayer(WinFormsHost host, Timeline timeline, Scenes scenes, UndoRedoManager undoRedoManager, bool isEditable) : base(timeline, scenes)
        {
            this.host = host;
            this.isEditable = isEditable;
            // The WinForms control has to exist before its Handle is read on the next line. That
            // handle becomes the swap-chain target.
            host.Child = new WinFormsControl();
            targetPtr = host.Child.Handle;
            SubscribeHost();
            // Called directly to compute PreviewAreaZoom before the first resize event. The
            // handler does not read its arguments, so null is passed for both.
            Host_SizeChanged(null!, null!);

            UndoRedoManager = undoRedoManager;

            //再描画をトリガするイベントを登録する
            disposer.Collect(undoRedoManager.PropertyChangedAsObservable().Subscribe(x =>
            {
                isTimelineChanged = true;
            }));
            disposer.Collect(Observable.FromEvent<EventHandler, EventArgs>(x => (s, a) => x(a), x => undoRedoManager.UndoRedoCommandCreated += x, x => undoRedoManager.UndoRedoCommandCreated -= x).Subscribe(x =>
            {
                isTimelineChanged = true;
            }));
            disposer.Collect(Observable.FromEvent<EventHandler, EventArgs>(x => (s, a) => x(a), x => undoRedoManager.Undoed += x, x => undoRedoManager.Undoed -= x).Subscribe(x =>
            {
                isTimelineChanged = true;
            }));
            disposer.Collect(Observable.FromEvent<EventHandler, EventArgs>(x => (s, a) => x(a), x => undoRedoManager.Redoed += x, x => undoRedoManager.Redoed -= x).Subscribe(x =>
            {
                isTimelineChanged = true;
            }));
            // ObserveProperty with true pushes the current value on subscribe, so each of these
            // also sets the flag once during construction.
            disposer.Collect(timeline.ObserveProperty(x => x.SelectedItem, true).Subscribe(x =>
            {
                isTimelineChanged = true;
            }));
            disposer.Collect(YMMSettings.Default.ObserveProperty(x => x.ZoomMode, true).Subscribe(x =>
            {
                isTimelineChanged = true;
            }));
            disposer.Collect(YMMSettings.Default.ObserveProperty(x => x.MFSourceReaderMode2, true).Subscribe(x =>
            {
                isTimelineChanged = true;
            }));
            disposer.Collect(YMMSettings.Default.ObserveProperty(x => x.ControlPointVisibility, true).Subscribe(x =>
            {
                isTimelineChanged = true;
            }));

            // The dictionary is a static singleton, so this handler is removed again in Dispose;
            // otherwise the singleton would keep this player reachable.
            UserDictionary.Default.AsteriskWordSetsChanged += OnAsteriskWordSetsChanged;
        }

        private void OnAsteriskWordSetsChanged(object? sender, EventArgs e)
        {
            isTimelineChanged = true;
        }

        private void SubscribeHost()
        {
            host.SizeChanged += Host_SizeChanged;
            // A read-only preview only follows size changes; mouse and keyboard handlers are
            // attached only when editing is allowed.
            if (isEditable)
            {
                host.Child.MouseDown += Child_MouseDown;
                host.Child.MouseUp += Child_MouseUp;
                host.Child.MouseMove += Child_MouseMove;
                host.Child.MouseEnter += Child_MouseEnter;
                host.Child.MouseLeave += Child_MouseLeave;
                host.Child.MouseWheel += Child_MouseWheel;
                host.PreviewKeyDown += Host_PreviewKeyDown;
                host.PreviewKeyUp += Host_PreviewKeyUp;
            }
        }

        private void Host_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The snapshot lets Edit on the render thread check Shift, and lets drag callbacks get
            // modifiers, without querying the keyboard there.
            modifierKeys = System.Windows.Input.Keyboard.Modifiers;
        }

        private void Host_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            modifierKeys = System.Windows.Input.Keyboard.Modifiers;
        }

        /// <summary>
        /// Detaches every handler, including the editing ones; removing a handler that was never
        /// added has no effect on a .NET event.
        /// </summary>
        private void UnSubscribeHost()
        {
            host.SizeChanged -= Host_SizeChanged;
            host.Child.MouseDown -= Child_MouseDown;
            host.Child.MouseUp -= Child_MouseUp;
            host.Child.MouseMove -= Child_MouseMove;
            host.Child.MouseEnter -= Child_MouseEnter;
            host.Child.MouseLeave -= Child_MouseLeave;
            host.Child.MouseWheel -= Child_MouseWheel;
            host.PreviewKeyDown -= Host_PreviewKeyDown;
            host.PreviewKeyUp -= Host_PreviewKeyUp;
        }

        /// <summary>
        /// The wheel picks a target in two steps. First it looks for the selected, unlocked item
        /// with a wheel-capable controller point under the cursor; failing that, it takes the first
        /// unlocked item whose rectangle or markers contain the cursor. A wheel handler on a
        /// controller point then gets the raw delta. Otherwise the item, or the whole selection if
        /// the item is part of it, is scaled by the wheel.
        /// </summary>
        private void Child_MouseWheel(object? sender, WinFormsMouseEventArgs e)
        {
            using var scope = previewAreaLocker.EnterScope();
            if (timelineVideo is null) return;
            // The same object Edit and DrawEditingItemRect lock on the render thread, so the
            // rectangles cannot be replaced while this handler reads them.
            lock (timelineVideo.TimelineItemRects)
            {
                var pos = GetPreviewAreaMousePosition();
                IVideoItem? item = YMMSettings.Default.GetControlPointVisibility() is not ControlPointVisibility.Never
                    ? timelineVideo.TimelineItemRects
                        .Where(x => x.item == timeline.SelectedItem)
                        .Where(x => !x.item.IsLocked)
                        .Where(x =>
                        {
                            return IsMouseOverEffectController(x.item, pos, out _, false, true)
                                || IsMouseOverItemController(x.item, pos, out _, false, true);
                        })
                        .FirstOrDefault().item
                    : null;
                if (item is null)
                {
                    var other = timelineVideo.TimelineItemRects
                    .Where(x => !x.item.IsLocked)
                    .Where(x => IsMouseOver(x.rect, pos))
                    .FirstOrDefault();
                    item = other.item;
                }
                if (item is null) return;

                var delta = e.Delta;
                // The out argument writes the editingControllerPoint field itself. Effect
                // controller points are tried before item controller points, so the effect wins
                // where both overlap.
                if (YMMSettings.Default.GetControlPointVisibility() is not ControlPointVisibility.Never
                        && IsMouseOverEffectController(item, pos, out editingControllerPoint, false, true)
                        && editingControllerPoint!.OnMouseWheel is not null)
                {
                    editingControllerPoint!.OnMouseWheel?.Invoke(new ControllerPointMouseWheelEventArgs(delta));
                }
                else if (YMMSettings.Default.GetControlPointVisibility() is not ControlPointVisibility.Never
                        && IsMouseOverItemController(item, pos, out editingControllerPoint, false, true)
                        && editingControllerPoint!.OnMouseWheel is not null)
                {
                    editingControllerPoint!.OnMouseWheel?.Invoke(new ControllerPointMouseWheelEventArgs(delta));
                }
                else
                {
                    IVideoItem[] items;
                    // Scrolling over a selected item scales every selected video item. Scrolling
                    // over an unselected one scales only that item, and selects it when preview
                    // selection is on.
                    if (timeline.SelectedItems.Contains(item))
                    {
                        items = timeline.SelectedItems.OfType<IVideoItem>().ToArray();
                    }
                    else
                    {
                        items = [item];
                        if (YMMSettings.Default.IsPreviewSelectionEnabled)
                        {
                            timeline.SelectItem(item);
                        }
                    }

                    foreach (var i in items)
                    {
                        if (i is VoiceItem vi)
                        {
                            // A voice item is switched to custom subtitle settings, with its
                            // parameters reset, before its font size changes; otherwise the size
                            // would not be its own.
                            if (vi.JimakuVisibility != JimakuVisibility.Custom)
                            {
                                vi.JimakuVisibility = JimakuVisibility.Custom;
                                vi.ResetJimakuParameter();
                            }
                            // WinForms reports the wheel in steps of 120, so one notch adds 2.4 to
                            // every font size value and one notch back removes it again.
                            vi.FontSize.AddToEachValues(delta / 50.0);
                        }
                        else if (i is TextItem ti)
                        {
                            ti.FontSize.AddToEachValues(delta / 50.0);
                        }
                        else if (i is ShapeItem si && si.ShapeParameter is IResizableShapeParameter sir)
                        {
                            // The down factor is the reciprocal of 1.1, so a notch up and then a
                            // notch down restores the exact size. Only the sign of the delta is
                            // used here, not its size.
                            var zoom = delta > 0 ? 1.1 : 0.90909090909090909090909090909091;
                            sir.Resize(zoom, zoom);
                        }
                        else if (i is EffectItem ei && ei.ShapeParameter is IResizableShapeParameter eir)
                        {
                            var zoom = delta > 0 ? 1.1 : 0.90909090909090909090909090909091;
                            eir.Resize(zoom, zoom);
                        }
                        else
                        {
                            // For any other item the zoom changes additively, by the same 2.4 per
                            // notch as font sizes.
                            i.Zoom.AddToEachValues(delta / 50.0);
                        }
                    }
                }

                // Recorded once per wheel event, after every affected item has changed.
                UndoRedoManager.Record();
            }
        }

        private void Child_MouseEnter(object? sender, EventArgs e)
        {
            isMouseOverPreviewArea = true;
        }

        private void Child_MouseLeave(object? sender, EventArgs e)
        {
            isMouseOverPreviewArea = false;
            // DrawEditingItemRect frames hovered items only while the pointer is inside, so a
            // redraw is forced to remove the hover frame.
            isTimelineChanged = true;
        }

        /// <summary>
        /// マウスカーソルが乗っているアイテムの選択枠を表示するなどの処理
        /// </summary>
        private void Child_MouseMove(object? sender, WinFormsMouseEventArgs e)
        {
            using var _ = previewAreaLocker.EnterScope();
            // Updated before the early returns, because Edit reads this field to follow the cursor
            // while a drag is running.
            currentCursorPosition = GetPreviewAreaMousePosition();
            if (timelineVideo is null) return;
            // During a drag the hover state and the cursor shape stay as they were at mouse down.
            if (editingMode != PreviewAreaDragMode.None) return;
            lock (timelineVideo.TimelineItemRects)
            {
                var pos = currentCursorPosition;
                IVideoItem? item = null;
                RawRectF rect = default;
                int frame = -1;
                Vector3? controlPoint = null;
                var cursor = WinFormsCursors.Arrow;
                if (YMMSettings.Default.GetControlPointVisibility() is not ControlPointVisibility.Never)
                {
                    var items = timelineVideo.TimelineItemRects
                        .Where(x => x.item == timeline.SelectedItem)
                        .Where(x => !x.item.IsLocked);
                    var found = false;
                    // On the selected item, key frame markers are tested before controller points,
                    // and the first item that matches stops the search.
                    foreach (var (i, r, d, c) in items)
                    {
                        if (!found && IsMouseOverKeyFrameMarker(i, timeline.VideoInfo.FPS, pos, out frame))
                        {
                            found = true;
                        }
                        if (!found && (IsMouseOverEffectController(i, pos, out var p, true, true)
                            || IsMouseOverItemController(i, pos, out p, true, true)))
                        {
                            found = true;
                            controlPoint = p!.Point;
                        }
                        if (found)
                        {
                            item = i;
                            rect = r;
                            break;
                        }
                    }
                }
                // The cursor stays an arrow over handles. Over a plain item, GetCursor picks a
                // sizing cursor when a rotation or resize marker is under the pointer.
                if (item is not null)
                {
                    host.Child.Cursor = WinFormsCursors.Arrow;
                }
                else
                {
                    var other = timelineVideo.TimelineItemRects
                    .Where(x => !x.item.IsLocked)
                    .Where(x => IsMouseOver(x.rect, pos))
                    .FirstOrDefault();

                    item = other.item;
                    rect = other.rect;
                    cursor = item is not null ? GetCursor(rect, pos) : WinFormsCursors.Arrow;
                    host.Child.Cursor = cursor;
                }
                // A redraw is requested only when the hovered item, key frame, control point or
                // cursor changes, not on every move.
                if (mouseOveredItem == item
                    && mouseOveredKeyFrame == frame
                    && mouseOveredControlPoint == controlPoint
                    && mouseOveredPointCursor == cursor)
                    return;

                mouseOveredItem = item;
                mouseOveredKeyFrame = frame;
                mouseOveredControlPoint = controlPoint;
                mouseOveredPointCursor = cursor;
                isTimelineChanged = true;
            }
        }

        private void Host_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The video is fitted into the host. For a 1920×1080 video, a 960×720 host gives
            // min(0.5, 0.667) = 0.5, so the height is letterboxed.
            PreviewAreaZoom = (float)Math.Min(host.ActualWidth / timeline.VideoInfo.Width, host.ActualHeight / timeline.VideoInfo.Height);

            isTimelineChanged = true;
        }

        private void Child_MouseDown(object? sender, WinFormsMouseEventArgs e)
        {
            using var scope = previewAreaLocker.EnterScope();
            if (timelineVideo is null) return;
            lock (timelineVideo.TimelineItemRects)
            {
                // Only the left button starts a drag, and a second press during a drag is ignored.
                if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
                if (editingMode != PreviewAreaDragMode.None) return;
                modifierKeys = System.Windows.Input.Keyboard.Modifiers;

                // Uses the position saved by the last MouseMove instead of reading the cursor
                // again, so the hit test matches what the hover drawing showed.
                var pos = currentCursorPosition;
                IVideoItem? item;
                RawRectF rect;
                DrawDescription? desc;
                // Handles of the selected item are tested first, because key frame markers and
                // controller points can lie outside the item's rectangle.
                if (YMMSettings.Default.GetControlPointVisibility() is not ControlPointVisibility.Never)
                {
                    var items = timelineVideo.TimelineItemRects
                        .Where(x => x.item == timeline.SelectedItem)
                        .Where(x => !x.item.IsLocked)
                        .Where(x =>
                        {
                            return IsMouseOverKeyFrameMarker(x.item, timeline.VideoInfo.FPS, pos, out _)
                                || IsMouseOverEffectController(x.item, pos, out _, true, false)
                                || IsMouseOverItemController(x.item, pos, out _, true, false);
                        });

                    (item, rect, desc, _) = items.FirstOrDefault();
                }
                else
                {
                    item = null!;
                    rect = default;
                    desc = default!;
                }
                if (item is null)
                {
                    var items = timelineVideo.TimelineItemRects
                    .Where(x => !x.item.IsLocked)
                    .Where(x => IsMouseOver(x.rect, pos));

                    (item, rect, desc, _) = items.FirstOrDefault();
                }
                if (item is null) return;
                // Ctrl alone, away from a controller point, toggles selection. The drag then moves
                // the selection plus the clicked item, and Union keeps the clicked item in the
                // list only once.
                if (Keyboard.Modifiers == ModifierKeys.Control
                    && !IsMouseOverItemController(item, pos, out _, true, false)
                    && !IsMouseOverEffectController(item, pos, out _, true, false))
                {
                    editingItem = item;
                    editingItems = [.. timeline.SelectedItems.OfType<IVideoItem>().Union([editingItem])];
                    isSelectOnMouseUpRequired = timeline.SelectedItems.Contains(item);
                    if (YMMSettings.Default.IsPreviewSelectionEnabled && !isSelectOnMouseUpRequired)
                    {
                        timeline.ToggleSelectionStatus(item);
                    }
                }
                else if (Keyboard.Modifiers == ModifierKeys.Alt
                    && !IsMouseOverItemController(item, pos, out _, true, false)
                    && !IsMouseOverEffectController(item, pos, out _, true, false))
                {
                    // Ordering the clicked item first makes items[0] its clone, so editingItem
                    // refers to the copy of the item under the cursor.
                    var items = (timeline.SelectedItems.Contains(item)
                        ? timeline.SelectedItems.OrderBy(x => x == item ? 0 : 1)
                            .OfType<IVideoItem>()
                        : [item])
                        .Select(x => (IVideoItem)x.GetClone())
                        .ToArray();
                    if (timeline.TryAddItems(items, item.Frame, item.Layer, true))
                    {
                        editingItem = items[0];
                        editingItems = items;
                    }
                    else
                    {
                        editingItem = item;
                        editingItems = [item];
                    }
                }
                else
                {
                    editingItem = item;
                    // A plain press on a selected item drags the whole selection; on an unselected
                    // item it drags that item alone and may select it at once.
                    editingItems = timeline.SelectedItems.Contains(item) ? [.. timeline.SelectedItems.OfType<IVideoItem>()] : [item];
                    isSelectOnMouseUpRequired = timeline.SelectedItems.Contains(item);
                    if (YMMSettings.Default.IsPreviewSelectionEnabled && !isSelectOnMouseUpRequired)
                    {
                        timeline.SelectItem(item);
                    }
                }

                editStartDrawPosition = desc.DrawPoint;

                editingPoint = pos;
                editStartPoint = pos;
                // The drag mode is chosen in this priority: effect controller point, item
                // controller point, key frame marker, rotation marker at an edge midpoint, resize
                // marker at a corner, and otherwise a move.
                if (YMMSettings.Default.GetControlPointVisibility() is not ControlPointVisibility.Never
                    && IsMouseOverEffectController(editingItem, pos, out editingControllerPoint, true, false) && editingControllerPoint!.OnDrag is not null)
                {
                    editingMode = PreviewAreaDragMode.EffectController;
                    // A controller drag never changes the selection at mouse up, even if the press
                    // started as a plain click.
                    isSelectOnMouseUpRequired = false;
                    editingControllerPoint!.OnDragStart?.Invoke(new ControllPointDragStartEventArgs(modifierKeys));
                }
                else if (YMMSettings.Default.GetControlPointVisibility() is not ControlPointVisibility.Never
                    && IsMouseOverItemController(editingItem, pos, out editingControllerPoint, true, false) && editingControllerPoint!.OnDrag is not null)
                {
                    editingMode = PreviewAreaDragMode.ItemController;
                    isSelectOnMouseUpRequired = false;
                    editingControllerPoint!.OnDragStart?.Invoke(new ControllPointDragStartEventArgs(modifierKeys));
                }
                else
                {
                    editingMode = YMMSettings.Default.GetControlPointVisibility() is not ControlPointVisibility.Never
                        && IsMouseOverKeyFrameMarker(editingItem, timeline.VideoInfo.FPS, pos, out editingKeyFrameIndex)
                            ? PreviewAreaDragMode.KeyFrame
                        : IsMouseOverRotationMarker(rect, pos, out editingRotationPoint)
                            ? PreviewAreaDragMode.Rotate
                        : IsMouseOverResizeMarker(rect, pos, out editingResizePoint)
                            ? PreviewAreaDragMode.Zoom
                        : PreviewAreaDragMode.Move;
                }

                // Capturing the mouse keeps MouseMove and MouseUp arriving while the pointer is
                // outside the control, so a drag always ends through Child_MouseUp.
                host.Child.Capture = true;

                // Voice items whose subtitles are shown but not custom are switched to custom,
                // with reset parameters, before editing. Hidden subtitles are left alone.
                foreach (var videoItem in editingItems.OfType<VoiceItem>().Where(x =>
                {
                    var jv = x.JimakuVisibility;
                    return jv is not JimakuVisibility.Custom and not JimakuVisibility.Hidden;
                }))
                {
                    videoItem.JimakuVisibility = JimakuVisibility.Custom;
                    videoItem.ResetJimakuParameter();
                }
            }
        }

        private void Child_MouseUp(object? sender, WinFormsMouseEventArgs e)
        {
            using var _ = previewAreaLocker.EnterScope();
            if (timelineVideo is null) return;
            lock (timelineVideo.TimelineItemRects)
            {
                if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
                // Nothing to finish when mouse down did not start a drag.
                if (editingItem is null) return;

                editingControllerPoint?.OnDragEnd?.Invoke(new ControllPointDragEndEventArgs(modifierKeys));

                // Selection changes only for a press that did not move at all: Ctrl toggles the
                // item, anything else selects it.
                if (isSelectOnMouseUpRequired && YMMSettings.Default.IsPreviewSelectionEnabled && editStartPoint == currentCursorPosition)
                {
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        timeline.ToggleSelectionStatus(editingItem);
                    }
                    else
                    {
                        timeline.SelectItem(editingItem);
                    }
                }

                host.Child.Capture = false;

                // One undo record covers the whole drag, however many Edit passes changed values.
                UndoRedoManager.Record();

                // Clearing the drag state stops Edit from applying changes and switches
                // DrawEditingItemRect back to hover framing.
                editingItem = null;
                editingItems = [];
                editingMode = PreviewAreaDragMode.None;
                isSelectOnMouseUpRequired = false;

                editingKeyFrameIndex = -1;
                editingControllerPoint = null;
                editingRotationPoint = -1;
                editingResizePoint = -1;

                isTimelineChanged = true;
            }
        }

        /// <summary>
        /// プレビュー画面のマウスカーソル位置を取得する
        /// </summary>
        private Vector2 GetPreviewAreaMousePosition()
        {
            // Screen position to client pixels, then to 96-dpi units using the control DPI times
            // the UI scale, then to video pixels through PreviewAreaZoom, with the origin moved to
            // the video center.
            var mp = host.Child.PointToClient(WinFormsCursor.Position);
            var uiScale = YMMSettings.Default.UIScale / 100.0;
            var dpi = host.Child.DeviceDpi * (float)uiScale;

            var pos = new Vector2(mp.X * 96 / dpi, mp.Y * 96 / dpi);
            var x = pos.X / PreviewAreaZoom - timeline.VideoInfo.Width / 2d;
            var y = pos.Y / PreviewAreaZoom - timeline.VideoInfo.Height / 2d;

            // Example: DPI 144, UI scale 100, client (480, 270), zoom 0.5 and a 1920×1080 video
            // give (320, 180), then (640, 360), then (-320, -180).
            return new Vector2((float)x, (float)y);
        }
        /// <summary>
        /// サイズ変更マーカーのサイズを取得する
        /// </summary>
        private static float GetSmallMarkerSize(RawRectF rect, float previewAreaZoom)
        {
            var width = rect.Right - rect.Left;
            var height = rect.Bottom - rect.Top;
            // Besides zoom scaling, the marker is capped at a third of the rectangle's width and
            // height. A 30-pixel-wide item at zoom 1 gets min(12, 10) = 10.
            return MathF.Floor(Math.Min(Math.Min(12 / previewAreaZoom, width / 3), height / 3));
        }
        /// <summary>
        /// 頂点マーカーのサイズを取得する
        /// </summary>
        private static float GetPointMarkerSize(float previewAreaZoom)
        {
            // These sizes are in video pixels. Dividing by the zoom keeps them fixed on screen: at
            // zoom 0.5, a 6-pixel point becomes 12 video pixels.
            return MathF.Floor(6 / previewAreaZoom);
        }
        /// <summary>
        /// 小さいコントローラマーカーのサイズを取得する
        /// </summary>
        private static float GetSmallMarkerSize(float previewAreaZoom)
        {
            return MathF.Floor(12 / previewAreaZoom);
        }
        /// <summary>
        /// コントローラマーカーのサイズを取得する
        /// </summary>
        private static float GetMediumMarkerSize(float previewAreaZoom)
        {
            return MathF.Floor(24 / previewAreaZoom);
        }
        /// <summary>
        /// キーフレームマーカーのサイズを取得する
        /// </summary>
        private static float GetLargeMarkerSize(float previewAreaZoom)
        {
            return MathF.Floor(36 / previewAreaZoom);
        }
        /// <summary>
        /// マーカーの線幅を取得する
        /// </summary>
        private static float GetMarkerStrokeThickness(float previewAreaZoom)
        {
            // Keeps strokes about one screen pixel wide but never thinner than one video pixel.
            // Zoom 0.25 gives 4; zoom 2 gives max(1, 0) = 1.
            return Math.Max(1, (float)Math.Floor(1 / previewAreaZoom));
        }
        /// <summary>
        /// マウスカーソルが回転マーカーに乗っているか
        /// </summary>
        private bool IsMouseOverRotationMarker(RawRectF rect, Vector2 pos, out int markerIndex)
        {
            // The index follows GetRotationMarkerPoints: 0 top, 1 bottom, 2 left, 3 right. The
            // lowest matching index wins, and -1 means none.
            markerIndex = GetRotationMarkerPoints(rect)
                .Select((marker, index) => (marker, index))
                .Where(x => IsMouseOverSmallMarker(rect, x.marker, pos))
                .Select(x => x.index)
                .DefaultIfEmpty(-1)
                .First();

            return markerIndex != -1;
        }
        /// <summary>
        /// マウスカーソルが拡大・縮小マーカーに乗っているか
        /// </summary>
        private bool IsMouseOverResizeMarker(RawRectF rect, Vector2 pos, out int markerIndex)
        {
            // The index follows GetResizeMarkerPoints: 0 top left, 1 top right, 2 bottom left, 3
            // bottom right; -1 means none.
            markerIndex = GetResizeMarkerPoints(rect)
                .Select((marker, index) => (marker, index))
                .Where(x => IsMouseOverSmallMarker(rect, x.marker, pos))
                .Select(x => x.index)
                .DefaultIfEmpty(-1)
                .First();

            return markerIndex != -1;
        }
        private bool IsMouseOverKeyFrameMarker(IVideoItem item, int fps, Vector2 pos, out int keyFrameIndex)
        {
            // Markers are numbered before sorting, so the index survives the sort. The nearest
            // overlapping marker wins, and at equal distance the later key frame does, which
            // matters when several markers share a position.
            keyFrameIndex = GetKeyFrameMarkerPoints(item, fps)
                .Zip(Enumerable.Range(0, int.MaxValue), (marker, index) => (marker, index))
                .OrderBy(x => Vector2.Distance(x.marker, pos))
                .ThenByDescending(x => x.index)
                .Where(x => IsMouseOverLargeMarker(x.marker, pos))
                .Select(x => x.index)
                .DefaultIfEmpty(-1)
                .First();

            return keyFrameIndex != -1;
        }
        private bool IsMouseOverItemController(IVideoItem editingItem, Vector2 pos, out ControllerPoint? controllerPoint, bool isDrag, bool isWheel)
        {
            // Callers already hold this lock; C# locks are re-entrant, so taking it again on the
            // same thread does not block.
            lock (timelineVideo!.TimelineItemRects)
            {
                var (item, _, desc, controllers) = timelineVideo.TimelineItemRects.FirstOrDefault(x => x.item == editingItem);

                if (item is null || !controllers.Any())
                {
                    controllerPoint = null;
                    return false;
                }

                // Only visible points that have a handler of the requested kind (drag or wheel)
                // count. The nearest one inside the circular hit area wins, with later points
                // winning ties.
                controllerPoint = controllers
                    .SelectMany(x => x.Points ?? [])
                    .Where(x => x.Shape != VideoControllerPointShape.None)
                    .Where(x => (isDrag && (x.OnDrag is not null || x.OnDragStart is not null || x.OnDragEnd is not null))
                        || (isWheel && x.OnMouseWheel is not null))
                    .Select((point, index) => (point, index, position: point.GetWorldPosition(desc)))
                    .OrderBy(x => Vector2.Distance(new Vector2(x.position.X, x.position.Y), pos))
                    .ThenByDescending(x => x.index)
                    .Where(x => IsMouseOverLargeController(new Vector2(x.position.X, x.position.Y), pos))
                    .Select(x => x.point)
                    .FirstOrDefault();

                return controllerPoint is not null;
            }
        }
        private bool IsMouseOverEffectController(IVideoItem editingItem, Vector2 pos, out ControllerPoint? controllerPoint, bool isDrag, bool isWheel)
        {
            lock (timelineVideo!.TimelineItemRects)
            {
                // The item's own controllers are only checked for null; the points searched come
                // from the draw description.
                var (item, _, desc, controllers) = timelineVideo.TimelineItemRects
                    .FirstOrDefault(x => x.item == editingItem);
                if (item is null || controllers is null)
                {
                    controllerPoint = null;
                    return false;
                }

                // Voice items whose subtitles are not custom get no effect handles, which matches
                // DrawEditingItemRect not drawing them.
                if (editingItem is VoiceItem v
                    && v.JimakuVisibility != JimakuVisibility.Custom)
                {
                    controllerPoint = null;
                    return false;
                }

                // Only controllers of the last owner in the list take part, the same set
                // DrawEditingItemRect draws. Handles of earlier effects can neither be seen nor
                // grabbed.
                var lastControllerEffect = desc.Controllers?
                    .Select(x => x.Owner)
                    .LastOrDefault();
                if (lastControllerEffect is null)
                {
                    controllerPoint = null;
                    return false;
                }

                controllerPoint = desc.Controllers
                    .Where(x => x.Owner == lastControllerEffect)
                    .SelectMany(x => x.Points ?? [])
                    .Where(x => x.Shape != VideoControllerPointShape.None)
                    .Where(x => (isDrag && (x.OnDrag is not null || x.OnDragStart is not null || x.OnDragEnd is not null))
                        || (isWheel && x.OnMouseWheel is not null))
                    .Select((point, index) => (point, index, position: point.GetWorldPosition(desc)))
                    .OrderBy(x => Vector2.Distance(new Vector2(x.position.X, x.position.Y), pos))
                    .ThenByDescending(x => x.index)
                    .Where(x => IsMouseOverLargeController(new Vector2(x.position.X, x.position.Y), pos))
                    .Select(x => x.point)
                    .FirstOrDefault();

                return controllerPoint is not null;
            }
        }
        /// <summary>
        /// マウスカーソルが四角形上にあるかどうか
        /// </summary>
        private bool IsMouseOver(RawRectF rect, Vector2 pos)
        {
            // The bounds test includes the edges. The marker checks below also count the marker
            // parts that stick out past the rectangle.
            if (rect.Left <= pos.X && pos.X <= rect.Right && rect.Top <= pos.Y && pos.Y <= rect.Bottom) return true;
            if (IsMouseOverRotationMarker(rect, pos, out _)) return true;
            if (IsMouseOverResizeMarker(rect, pos, out _)) return true;

            return false;
        }
        private static Vector2[] GetRotationMarkerPoints(RawRectF rect)
        {
            // Edge midpoints in the order top, bottom, left, right; the rotation and cursor code
            // depend on this order.
            return
            [
                new Vector2(rect.Left + (rect.Right - rect.Left) / 2, rect.Top),
                new Vector2(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom),
                new Vector2(rect.Left, rect.Top + (rect.Bottom - rect.Top) / 2),
                new Vector2(rect.Right, rect.Top + (rect.Bottom - rect.Top) / 2),

            ];
        }
        private static Vector2[] GetResizeMarkerPoints(RawRectF rect)
        {
            // Corners in the order top left, top right, bottom left, bottom right; GetCursor maps
            // indexes 0 and 3 to one diagonal and 1 and 2 to the other.
            return
            [
                new Vector2(rect.Left, rect.Top),
                new Vector2(rect.Right, rect.Top),
                new Vector2(rect.Left, rect.Bottom),
                new Vector2(rect.Right, rect.Bottom),

            ];
        }

        /// <summary>
        /// マウスカーソルが回転・サイズ変更マーカー上にあるかどうか
        /// </summary>
        private bool IsMouseOverSmallMarker(RawRectF rect, Vector2 marker, Vector2 pos)
        {
            // The hit box is the drawn marker plus one stroke width, so the outer half of the
            // outline also counts as a hit.
            var size = GetSmallMarkerSize(rect, PreviewAreaZoom) + GetMarkerStrokeThickness(PreviewAreaZoom);

            return IsMouseOverMarker(marker, size, pos);
        }
        /// <summary>
        /// マウスカーソルがキーフレームマーカー上にあるかどうか
        /// </summary>
        private bool IsMouseOverLargeMarker(Vector2 marker, Vector2 pos)
        {
            var size = GetLargeMarkerSize(PreviewAreaZoom) + GetMarkerStrokeThickness(PreviewAreaZoom);

            return IsMouseOverMarker(marker, size, pos);
        }
        /// <summary>
        /// マウスカーソルがコントローラの頂点上にあるかどうか
        /// </summary>
        private bool IsMouseOverLargeController(Vector2 controller, Vector2 pos)
        {
            var size = GetMediumMarkerSize(PreviewAreaZoom) + GetMarkerStrokeThickness(PreviewAreaZoom);

            // Controller points use a circle of that diameter, while other markers use a square.
            return (pos - controller).Length() <= size / 2;
        }
        /// <summary>
        /// マウスカーソルがマーカー上にあるかどうか
        /// </summary>
        private static bool IsMouseOverMarker(Vector2 marker, float size, Vector2 pos)
        {
            // An inclusive square test: with size 13 at the origin, a point hits when both |dx|
            // and |dy| are at most 6.5.
            if (marker.X - size / 2 > pos.X) return false;
            if (marker.X + size / 2 < pos.X) return false;
            if (marker.Y - size / 2 > pos.Y) return false;
            if (marker.Y + size / 2 < pos.Y) return false;

            return true;
        }
        /// <summary>
        /// The marker tests run in the same order as in Child_MouseDown, so the cursor shows the
        /// drag mode a press would start.
        /// </summary>
        private WinFormsCursor GetCursor(RawRectF rect, Vector2 pos)
        {
            var rotationMarkerPoints = GetRotationMarkerPoints(rect);
            var resizeMarkerPoints = GetResizeMarkerPoints(rect);

            for (int i = 0; i < rotationMarkerPoints.Length; i++)
            {
                if (IsMouseOverSmallMarker(rect, rotationMarkerPoints[i], pos))
                {
                    if (i == 0) return WinFormsCursors.SizeWE;
                    if (i == 1) return WinFormsCursors.SizeWE;
                    if (i == 2) return WinFormsCursors.SizeNS;
                    if (i == 3) return WinFormsCursors.SizeNS;
                }
            }
            for (int i = 0; i < resizeMarkerPoints.Length; i++)
            {
                if (IsMouseOverSmallMarker(rect, resizeMarkerPoints[i], pos))
                {
                    if (i == 0) return WinFormsCursors.SizeNWSE;
                    if (i == 1) return WinFormsCursors.SizeNESW;
                    if (i == 2) return WinFormsCursors.SizeNESW;
                    if (i == 3) return WinFormsCursors.SizeNWSE;
                }
            }

            return WinFormsCursors.Arrow;
        }
        /// <summary>
        /// キーフレームマーカーの位置一覧を取得
        /// </summary>
        private static Vector2[] GetKeyFrameMarkerPoints(IVideoItem item, int fps)
        {
            var keyFrames = item.KeyFrames;
            // An item with no key frame data, or whose X and Y each have a single active value,
            // gets no markers because its position does not move.
            if (keyFrames is null) return [];

            var xCount = item.X.ActiveValues.Count();
            var yCount = item.Y.ActiveValues.Count();
            if (xCount == 1 && yCount == 1)
            {
                return [];
            }

            var length = item.Length;
            // Marker 0 is frame 0, markers 1 to Count are the key frames, and the last marker is
            // the final frame. Two key frames at 30 and 60 on a 90-frame item give (0,0), (1,30),
            // (2,60), (3,89).
            List<(int index, int frame)> pairs = [(0, 0)];
            pairs.AddRange(Enumerable.Range(0, keyFrames.Count).Select(i => (i + 1, keyFrames.Frames[i])));
            pairs.Add((keyFrames.Count + 1, item.Length - 1));

            return pairs.ToArray().Select(pair =>
            {
                var (i, frame) = pair;
                // Where the animation type stores a value per key frame, the marker uses that
                // value directly; otherwise it evaluates the animation at the marker's frame.
                var x = item.X.AnimationType.IsKeyFrameSupported() && item.X.ActiveValues.ElementAtOrDefault(i) is { } ax1
                    ? ax1.Value
                    : item.X.GetValue(frame, length, fps);

                var y = item.Y.AnimationType.IsKeyFrameSupported() && item.Y.ActiveValues.ElementAtOrDefault(i) is { } ay1
                    ? ay1.Value
                    : item.Y.GetValue(frame, length, fps);

                return new Vector2((float)x, (float)y);
            }).ToArray();

        }

        public void BeginVideoTask()
        {
            // A second call while a task exists does nothing; callers end the old task first.
            if (videoTask != null) return;

            IsCrashed = false;

            videoTask = Task.Run(() =>
            {
                // A zero handle means there is no window to present into, so the task ends without
                // rendering.
                if (targetPtr == nint.Zero) return;
                try
                {
                    var retryCount = 0;
                    while (!videoTask_canceled)
                    {
                        try
                        {
                            {
                                var width = timeline.VideoInfo.Width;
                                var height = timeline.VideoInfo.Height;
                                // Each object is registered with the disposer as it is created, so
                                // Dispose can release it even if the task never reaches its
                                // finally block.
                                devices = new GraphicsDevices();
                                disposer.Collect(devices);
                                devicesAndContext = devices.CreateContext();
                                disposer.Collect(devicesAndContext);
                                renderTarget = new TimelineVideoPlayerRenderTargetResources(devicesAndContext, targetPtr, width, height);
                                disposer.Collect(renderTarget);
                                selectionBorderResources = new TimelineVideoPlayerSelectionBorderResources(devicesAndContext);
                                disposer.Collect(selectionBorderResources);

                                timelineVideo = new TimelineSource(devicesAndContext, new Scene(timeline, scenes, []));
                                disposer.Collect(timelineVideo);
                                // -1 forces a draw on the first pass, since no frame matches it.
                                var lastDrawnFrame = -1;
                                var lastUsage = TimelineSourceUsage.None;

                                while (!videoTask_canceled)
                                {
                                    // A change in project resolution resizes the swap chain and
                                    // recomputes the zoom without rebuilding the devices.
                                    if (timeline.VideoInfo.Width != width || timeline.VideoInfo.Height != height)
                                    {
                                        width = timeline.VideoInfo.Width;
                                        height = timeline.VideoInfo.Height;
                                        renderTarget.Resize(width, height);
                                        Host_SizeChanged(null!, null!);
                                    }
                                    // Drag edits are applied before rendering, so the frame drawn
                                    // below already shows them.
                                    Edit();

                                    var position = Position;

                                    var frame = timeline.VideoInfo.GetFrameFrom(position);
                                    var time = timeline.VideoInfo.GetTimeFrom(frame);
                                    if (IsPlaying)
                                    {
                                        var nextFrame = frame;
                                        var nextTime = time;
                                        // When the current frame has already been shown, the next
                                        // one is rendered ahead and presented when its time comes.
                                        if (lastDrawnFrame == frame)
                                        {
                                            nextFrame++;
                                            nextTime = timeline.VideoInfo.GetTimeFrom(nextFrame);
                                        }
                                        // During playback the item rectangles are only requested
                                        // while the pointer is over the preview.
                                        timelineVideo.NeedTimelineItemRects = isMouseOverPreviewArea;
                                        timelineVideo.Update(nextTime, TimelineSourceUsage.PreviewPlaying);
                                        Draw();
                                        // If Position has not jumped backward while rendering, the
                                        // loop sleeps until nextTime. At 30 fps, with Position at
                                        // 1.010 s and frame 30 already drawn, frame 31 is due at
                                        // 1.0333 s, about 23 ms later.
                                        if (position.Ticks <= Position.Ticks)
                                        {
                                            long ticks = nextTime.Ticks - Position.Ticks;
                                            if (0 < ticks)
                                            {
                                                Task.Delay(TimeSpan.FromTicks(ticks)).Wait();
                                            }
                                        }
                                        // The frame is shown only if playback is still running and
                                        // the clock has reached it. A frame rendered before a
                                        // pause or a backward seek is dropped.
                                        if (IsPlaying && nextFrame <= timeline.VideoInfo.GetFrameFrom(Position))
                                        {
                                            Present();
                                            lastDrawnFrame = nextFrame;
                                            lastUsage = TimelineSourceUsage.PreviewPlaying;
                                        }
                                    }
                                    else
                                    {
                                        // While paused, the loop redraws only after playback
                                        // stops, on a frame change, or when isTimelineChanged is
                                        // set.
                                        if (lastUsage != TimelineSourceUsage.Preview || lastDrawnFrame != frame || isTimelineChanged)
                                        {
                                            // The flag is cleared before rendering, so a change
                                            // that arrives during Update or Draw triggers one more
                                            // pass.
                                            isTimelineChanged = false;
                                            timelineVideo.NeedTimelineItemRects = true;
                                            timelineVideo.Update(time, TimelineSourceUsage.Preview);
                                            Draw();
                                            Present();
                                            lastDrawnFrame = frame;
                                            lastUsage = TimelineSourceUsage.Preview;
                                        }

                                        // About 60 checks a second while paused.
                                        Task.Delay(16).Wait();
                                    }
                                }
                                retryCount = 0;
                            }
                        }
                        catch (SharpGen.Runtime.SharpGenException ex) when (ex.HResult is unchecked((int)0x887A0005) or unchecked((int)0x8899000C)) //DXGI_ERROR_DEVICE_REMOVED or D2DERR_RECREATE_TARGET
                        {
                            Log.Default.Write(Texts.PreviewWarningLogMessage, ex);
                            // The count is not reset between failures while the inner loop keeps
                            // running. On the fourth device-loss error of one run the exception is
                            // rethrown to the outer catch and the preview stops; otherwise, after
                            // 300 ms, everything is rebuilt.
                            retryCount++;
                            if (retryCount > 3)
                            {
                                Log.Default.Write(Texts.PreviewStopLogMessage);
                                throw;
                            }
                            Task.Delay(300).Wait();
                            Log.Default.Write(string.Format(Texts.RetryCountLogMessage, retryCount));
                        }
                        finally
                        {
                            // Runs after cancellation and after a device error alike. Objects are
                            // released in reverse order of creation, so a retry starts from fresh
                            // devices and a fresh TimelineSource.
                            disposer.RemoveAndDispose(ref timelineVideo);
                            disposer.RemoveAndDispose(ref selectionBorderResources);
                            disposer.RemoveAndDispose(ref renderTarget);
                            disposer.RemoveAndDispose(ref devicesAndContext);
                            disposer.RemoveAndDispose(ref devices);
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnExceptionThrown(TimelinePlayerExceptionThrownEventArgs.SourceThread.Video, ex);
                    IsCrashed = true;
                }
            });
        }

        public async Task BeginVideoTaskAsync()
        {
            // The semaphore makes start and end run one at a time, so a restart cannot overlap a
            // shutdown that is still waiting for the task.
            await taskBeginEndSemaphore.WaitAsync();
            try
            {
                BeginVideoTask();
            }
            finally
            {
                taskBeginEndSemaphore.Release();
            }
        }

        public async Task EndVideoTaskAsync()
        {
            await taskBeginEndSemaphore.WaitAsync();
            try
            {
                // The loops see the flag at their next check. The task is awaited, then the fields
                // are cleared so BeginVideoTask will start a new one.
                videoTask_canceled = true;
                if (videoTask?.IsCompleted is false)
                {
                    await videoTask;
                }
                videoTask = null;
                videoTask_canceled = false;
            }
            finally
            {
                taskBeginEndSemaphore.Release();
            }
        }

        /// <summary>
        /// Blocking variant used by Dispose. It waits at most 100 × 33 ms, about 3.3 s, for the
        /// loop to stop, then clears the fields either way.
        /// </summary>
        private void EndVideoTask()
        {
            videoTask_canceled = true;
            var retryCount = 0;
            while (videoTask?.IsCompleted is false && retryCount < 100)
            {
                videoTask.Wait(33);
                retryCount++;
            }
            videoTask = null;
            videoTask_canceled = false;
        }

        private void Draw()
        {
            var dc = devicesAndContext!.DeviceContext;

            // The overlay is recorded first because recording changes the context target; it must
            // be done before the back buffer is made the target.
            using var controllerPointLayer = CreateControllerLayer();

            // The shadow of the overlay is blended with Multiply, which darkens the video under
            // the white handle strokes so they stay visible on bright frames. At zoom 0.5 the blur
            // is max(0.5, 1) = 1.
            renderTarget!.ShadowEffect.SetInput(0, controllerPointLayer, true);
            renderTarget!.ShadowEffect.BlurStandardDeviation = Math.Max(0.5f, 1f / PreviewAreaZoom / 2);
            dc.Target = renderTarget.BackBuffer;

            dc.BeginDraw();
            try
            {
                dc.Clear(new Vortice.Mathematics.Color4(0, 0, 0, 1));

                // Item coordinates have their origin at the video center, so each image is drawn
                // offset by half the video size to fill the back buffer.
                dc.DrawImage(timelineVideo!.Output, new Vector2(timeline.VideoInfo.Width / 2f, timeline.VideoInfo.Height / 2f));
                dc.BlendImage(renderTarget!.ShadowOutput, Vortice.Direct2D1.BlendMode.Multiply, new(timeline.VideoInfo.Width / 2f, timeline.VideoInfo.Height / 2f), null, Vortice.Direct2D1.InterpolationMode.HighQualityCubic);

                dc.DrawImage(controllerPointLayer, new Vector2(timeline.VideoInfo.Width / 2f, timeline.VideoInfo.Height / 2f));
            }
            finally
            {
                // EndDraw runs in finally so the context never stays in a drawing state after a
                // failed draw, which would break the next BeginDraw.
                dc.EndDraw();
            }

            // Detaching the back buffer keeps the context from holding the swap-chain buffer
            // between passes, for example when Resize runs.
            dc.Target = null!;
        }

        /// <summary>
        /// 編集レイヤーを作成して返す
        /// </summary>
        private ID2D1CommandList CreateControllerLayer()
        {
            var dc = devicesAndContext!.DeviceContext;
            // The caller owns the returned command list and disposes it after Draw.
            var output = dc.CreateCommandList();

            dc.Target = output;
            dc.BeginDraw();
            // Clearing with null makes the recorded layer transparent, so only the strokes cover
            // the video.
            dc.Clear(null);

            DrawEditingItemRect();

            dc.EndDraw();
            dc.Target = null!;
            // A command list must be closed before it can be used as an image input.
            output.Close();

            return output;
        }

        /// <summary>
        /// Runs on the render thread once per loop pass and turns the motion since the last pass
        /// into item changes for the current drag mode.
        /// </summary>
        private void Edit()
        {
            if (timelineVideo is null) return;
            lock (timelineVideo.TimelineItemRects)
            {
                // Drag fields are copied once, because the UI thread can change or clear them
                // during this pass.
                var editingMode = this.editingMode;
                var editingItem = this.editingItem!;
                var editingItems = this.editingItems!;
                var cursorPosition = currentCursorPosition;
                snapX = null;
                snapY = null;
                if (timelineVideo is null
                || editingItem is null
                || editingItems.Length == 0) return;

                if (editingMode is PreviewAreaDragMode.Move)
                {
                    var (item, rect, desc, _) = timelineVideo.TimelineItemRects.FirstOrDefault(x => x.item == editingItem);
                    if (item is null) return;

                    // Deltas are truncated to whole video pixels. editingPoint only moves by the
                    // applied amount, so the fraction carries over to the next pass instead of
                    // being lost.
                    var dx = Math.Truncate(cursorPosition.X - editingPoint.X);
                    var dy = Math.Truncate(cursorPosition.Y - editingPoint.Y);

                    var effectItem = item as EffectItem;
                    // Shift turns snapping off, and so does an effect item with an inverted mask.
                    // Zero-size rectangles are not snapped.
                    if (YMMSettings.Default.IsPreviewSnapEnabled && !modifierKeys.HasFlag(ModifierKeys.Shift)
                        && effectItem?.InvertMask != true)
                    {
                        if (rect.Right - rect.Left > 0 && rect.Bottom - rect.Top > 0)
                        {
                            var otherRects = timelineVideo.TimelineItemRects
                                .Where(x => !editingItems.Contains(x.item));
                            // Targets are the draw point, center, left and right of every item not
                            // being dragged, plus the canvas center, the canvas edges and the
                            // drag's start position.
                            var otherXCenters = otherRects.Select(x => x.drawDescription.DrawPoint.X)
                                .Concat(otherRects.Select(x => (x.rect.Left + x.rect.Right) / 2))
                                .Concat(otherRects.Select(x => x.rect.Left))
                                .Concat(otherRects.Select(x => x.rect.Right))
                                .Concat([0, -timeline.VideoInfo.Width / 2f, timeline.VideoInfo.Width / 2, editStartDrawPosition.X]);
                            var otherYCenters = otherRects.Select(x => x.drawDescription.DrawPoint.Y)
                                .Concat(otherRects.Select(x => (x.rect.Top + x.rect.Bottom) / 2))
                                .Concat(otherRects.Select(x => x.rect.Top))
                                .Concat(otherRects.Select(x => x.rect.Bottom))
                                .Concat([0, -timeline.VideoInfo.Height / 2f, timeline.VideoInfo.Height / 2, editStartDrawPosition.Y]);

                            var currentXs = new[]
                            {
                                desc.DrawPoint.X + dx,
                                (rect.Left + rect.Right) / 2 + dx,
                                rect.Left + dx,
                                rect.Right + dx,
                            };
                            var currentYs = new[]
                            {
                                desc.DrawPoint.Y + dy,
                                (rect.Top + rect.Bottom) / 2 + dy,
                                rect.Top + dy,
                                rect.Bottom + dy,
                            };
                            var uiScale = (float)(YMMSettings.Default.UIScale / 100.0);
                            // Each of the item's four X positions is compared with every target.
                            // Anything closer than 4 screen pixels counts, which is 8 video pixels
                            // at zoom 0.5 and 100% UI scale, and the closest pair wins.
                            var collectionX = currentXs
                                .SelectMany(cx => otherXCenters
                                    .Select(ox => (ox, oxdi: ox - cx, oxd: Math.Abs(ox - cx))))
                                .Where(x => x.oxd < (4 / PreviewAreaZoom) / uiScale)
                                .OrderBy(x => x.oxd);
                            var collectionY = currentYs
                                .SelectMany(cy => otherYCenters
                                    .Select(oy => (oy, oydi: oy - cy, oyd: Math.Abs(oy - cy))))
                                .Where(x => x.oyd < (4 / PreviewAreaZoom) / uiScale)
                                .OrderBy(x => x.oyd);

                            // The signed gap is added to the delta, so the snapped edge or center
                            // lands exactly on the target.
                            dx += collectionX.Select(x => x.oxdi).DefaultIfEmpty(0).First();
                            dy += collectionY.Select(x => x.oydi).DefaultIfEmpty(0).First();

                            if (collectionX.Any())
                            {
                                snapX = collectionX.First().ox;
                            }
                            if (collectionY.Any())
                            {
                                snapY = collectionY.First().oy;
                            }
                        }
                    }

                    foreach (var selectedItem in editingItems)
                    {
                        selectedItem.X.AddToEachValues(dx);
                        selectedItem.Y.AddToEachValues(dy);
                    }

                    // editingPoint moves by the snapped delta. The next pass therefore measures
                    // from the snapped position, and a small further motion stays snapped.
                    editingPoint = new Vector2((float)(editingPoint.X + dx), (float)(editingPoint.Y + dy));
                }
                else if (editingMode == PreviewAreaDragMode.Rotate)
                {
                    var (item, _, desc, _) = timelineVideo.TimelineItemRects.FirstOrDefault(x => x.item == editingItem);
                    if (item is null) return;

                    var center = desc.DrawPoint;

                    var baseMousePositionV = new System.Windows.Vector((editingPoint.X - center.X), (editingPoint.Y - center.Y));
                    var movedMousePositionV = new System.Windows.Vector((cursorPosition.X - center.X), (cursorPosition.Y - center.Y));
                    // AngleBetween gives the signed angle in degrees from the previous cursor
                    // vector to the current one, both taken around the item's draw point.
                    var rotation = System.Windows.Vector.AngleBetween(baseMousePositionV, movedMousePositionV);

                    if (YMMSettings.Default.IsPreviewSnapEnabled && !modifierKeys.HasFlag(ModifierKeys.Shift))
                    {
                        // The resulting absolute angle snaps to multiples of 15° when within 3°.
                        // From 40° with a 3.5° drag, the total 43.5° has remainder 13.5 and is 1.5
                        // from 45, so 45 is used and the applied rotation becomes 5°.
                        var rightAngle = desc.Rotation.Z + rotation;
                        var isMinus = rightAngle < 0;
                        rightAngle = Math.Abs(rightAngle);
                        var q = (int)(rightAngle / 15);

                        var rem = rightAngle - (15 * q);
                        if (rem < 3)
                        {
                            rightAngle = (15 * q);
                        }
                        else if (15 - rem < 3)
                        {
                            rightAngle = (15 * (q + 1));
                        }
                        if (isMinus) rightAngle *= -1;

                        rotation = rightAngle - desc.Rotation.Z;
                    }

                    foreach (var selectedItem in editingItems)
                    {
                        selectedItem.Rotation.AddToEachValues(rotation);
                    }

                    // Instead of taking the cursor, the reference point is rotated by the angle
                    // actually applied, so any snap correction is kept for the next pass.
                    var v = new System.Windows.Vector((baseMousePositionV.X * Math.Cos(rotation / 180 * Math.PI)) - (baseMousePositionV.Y * Math.Sin(rotation / 180 * Math.PI)),
                                        (baseMousePositionV.X * Math.Sin(rotation / 180 * Math.PI)) + (baseMousePositionV.Y * Math.Cos(rotation / 180 * Math.PI)));

                    editingPoint = new Vector2((float)(center.X + v.X), (float)(center.Y + v.Y));
                }
                else if (editingMode == PreviewAreaDragMode.Zoom)
                {
                    var (item, _, desc, _) = timelineVideo.TimelineItemRects.FirstOrDefault(x => x.item == editingItem);
                    if (item is null) return;

                    var center = desc.DrawPoint;

                    var beforeVector = editingPoint - center;
                    var afterVector = cursorPosition - center;

                    // Distances to the draw point are taken as absolute values and held at 1 or
                    // more, so the ratio cannot be negative or divide by zero.
                    beforeVector = new Vector2(Math.Abs(beforeVector.X), Math.Abs(beforeVector.Y));
                    afterVector = new Vector2(Math.Abs(afterVector.X), Math.Abs(afterVector.Y));

                    beforeVector = new Vector2(Math.Max(1, beforeVector.X), Math.Max(1, beforeVector.Y));
                    afterVector = new Vector2(Math.Max(1, afterVector.X), Math.Max(1, afterVector.Y));

                    // Before (100, 50) and after (120, 50) give a factor of (1.2, 1). Text, voice
                    // and plain zoom use only X; resizable shapes use both axes unless Shift keeps
                    // the aspect ratio.
                    var zoom = new Vector2(afterVector.X / beforeVector.X, afterVector.Y / beforeVector.Y);
                    foreach (var selectedItem in editingItems)
                    {
                        if (selectedItem is VoiceItem vi)
                        {
                            if (vi.JimakuVisibility != JimakuVisibility.Custom)
                            {
                                vi.JimakuVisibility = JimakuVisibility.Custom;
                                vi.ResetJimakuParameter();
                            }
                            vi.FontSize.MultiplyToEachValues(zoom.X);
                        }
                        else if (selectedItem is TextItem ti)
                        {
                            ti.FontSize.MultiplyToEachValues(zoom.X);
                        }
                        else if (selectedItem is ShapeItem si && si.ShapeParameter is IResizableShapeParameter sir)
                        {
                            if (modifierKeys.HasFlag(ModifierKeys.Shift))
                            {
                                sir.Resize(zoom.X, zoom.X);
                            }
                            else
                            {
                                sir.Resize(zoom.X, zoom.Y);
                            }
                        }
                        else if (selectedItem is EffectItem ei && ei.ShapeParameter is IResizableShapeParameter eir)
                        {
                            if (modifierKeys.HasFlag(ModifierKeys.Shift))
                            {
                                eir.Resize(zoom.X, zoom.X);
                            }
                            else
                            {
                                eir.Resize(zoom.X, zoom.Y);
                            }
                        }
                        else
                        {
                            selectedItem.Zoom.MultiplyToEachValues(zoom.X);
                        }
                    }

                    // Factors multiply, so the reference becomes the cursor and the next pass
                    // scales only by the new motion.
                    editingPoint = cursorPosition;
                }
                else if (editingMode == PreviewAreaDragMode.KeyFrame)
                {
                    var dx = MathF.Truncate(cursorPosition.X - editingPoint.X);
                    var dy = MathF.Truncate(cursorPosition.Y - editingPoint.Y);

                    // Counts the start and end markers along with the key frames, and uses the
                    // dragged item's count for every selected item.
                    var totalKeyFrames = editingItem.KeyFrames.Frames.Count + 2;
                    foreach (var selectedItem in editingItems)
                    {
                        MoveKeyFrameValue(selectedItem, selectedItem.X, editingKeyFrameIndex, totalKeyFrames, dx);
                        MoveKeyFrameValue(selectedItem, selectedItem.Y, editingKeyFrameIndex, totalKeyFrames, dy);
                    }

                    editingPoint += new Vector2(dx, dy);
                }
                else if (editingMode == PreviewAreaDragMode.ItemController)
                {
                    if (editingControllerPoint?.OnDrag is not null)
                    {
                        var (item, _, desc, _) = timelineVideo.TimelineItemRects.FirstOrDefault(x => x.item == editingItem);
                        // Turns the screen motion into the item's own space: the translation
                        // cancels in the difference, then rotation and zoom are undone. With 90°
                        // rotation and zoom 2, a +10 X drag gives (0, -5). A zero zoom gives 0
                        // instead of infinity.
                        var m = Matrix3x2.CreateTranslation(-desc.DrawPoint)
                            * Matrix3x2.CreateRotation(-desc.Rotation.Z / 180 * MathF.PI)
                            * Matrix3x2.CreateScale(desc.Zoom.X == 0 ? 0 : 1 / desc.Zoom.X, desc.Zoom.Y == 0 ? 0 : 1 / desc.Zoom.Y);
                        var diff = Vector2.Transform(cursorPosition, m) - Vector2.Transform(editingPoint, m);
                        editingControllerPoint!.OnDrag.Invoke(new ControlPointDragEventArgs(new Vector3(diff, 0), modifierKeys));
                        editingPoint = cursorPosition;
                    }
                }
                else if (editingMode == PreviewAreaDragMode.EffectController)
                {
                    if (editingControllerPoint?.OnDrag is not null)
                    {
                        var (item, _, desc, _) = timelineVideo.TimelineItemRects.FirstOrDefault(x => x.item == editingItem);
                        // Effect controller points get the raw motion in video coordinates,
                        // without undoing the item's rotation or zoom.
                        var diff = cursorPosition - editingPoint;

                        editingControllerPoint!.OnDrag.Invoke(new ControlPointDragEventArgs(new Vector3(diff, 0), modifierKeys));
                        editingPoint = cursorPosition;
                    }
                }
            }
        }

        /// <summary>
        /// キーフレーム値を指定量だけ移動させる
        /// </summary>
        private static void MoveKeyFrameValue(IVideoItem item, Animation animation, int index, int totalKeyFrames, double value)
        {
            // Example for the start marker: Length 100 and a 50-pixel drag give Values[0] +50 and
            // Values[1] -0.5 for 移動量指定; other types only shift Values[0].
            if (index == 0)
            {
                if (animation.AnimationType == AnimationType.移動量指定)
                {
                    animation.Values[0].Value += value;
                    animation.Values[1].Value -= value / item.Length;
                    return;
                }
                else
                {
                    animation.Values[0].Value += value;
                    return;
                }
            }

            // The end marker raises the rate for Consecutive. For keyframe-capable types it uses
            // the matching value, and for any other animated type it uses Values[1]. With
            // AnimationType.なし nothing changes.
            if (index == totalKeyFrames - 1)
            {
                if (animation.AnimationType == AnimationType.移動量指定)
                {
                    animation.Values[1].Value += value / item.Length;
                    return;
                }
                else if (animation.AnimationType.IsKeyFrameSupported() && index < animation.ActiveValues.Count())
                {
                    animation.Values[index].Value += value;
                    return;
                }
                else if (animation.AnimationType != AnimationType.なし)
                {
                    animation.Values[1].Value += value;
                    return;
                }
            }
            else
            {
                // Key frames in the middle change only when the type stores per-key-frame values
                // and the index is one of its active values; otherwise nothing changes.
                if (animation.AnimationType.IsKeyFrameSupported() && index < animation.ActiveValues.Count())
                {
                    animation.Values[index].Value += value;
                    return;
                }
            }
        }

        /// <summary>
        /// コントローラの頂点を描画する
        /// </summary>
        private void DrawControllerPoint(ControllerPoint point, DrawDescription desc, bool isSelected)
        {
            // isSelected means the pointer is on this point, while point.IsSelected is the point's
            // own selection state. Hover widens the outline, and the selection state fills the
            // point.
            var thickness = GetMarkerStrokeThickness(PreviewAreaZoom);
            var worldPosition = point.GetWorldPosition(desc);
            var pos = new Vector2(worldPosition.X, worldPosition.Y);

            switch (point.Shape)
            {
                case VideoControllerPointShape.Circle:
                    {
                        var size = GetMediumMarkerSize(PreviewAreaZoom);
                        var e = new Vortice.Direct2D1.Ellipse(pos, size / 2, size / 2);

                        // The hovered outline is three strokes wide, so at zoom 1 a medium circle
                        // of 24 is drawn with a 3-pixel dashed ring.
                        var w = isSelected ? 3 : 1;
                        if (point.IsSelected)
                        {
                            devicesAndContext!.DeviceContext.FillEllipse(e, selectionBorderResources!.SelectBrush);
                        }
                        devicesAndContext!.DeviceContext.DrawEllipse(e, selectionBorderResources!.WhiteBrush, thickness * w, selectionBorderResources.DashLineStyle);
                    }
                    break;
                case VideoControllerPointShape.SmallCircle:
                    {
                        var size = GetSmallMarkerSize(PreviewAreaZoom);
                        var e = new Vortice.Direct2D1.Ellipse(pos, size / 2, size / 2);

                        var w = isSelected ? 3 : 1;
                        if (point.IsSelected)
                        {
                            devicesAndContext!.DeviceContext.FillEllipse(e, selectionBorderResources!.SelectBrush);
                        }
                        devicesAndContext!.DeviceContext.DrawEllipse(e, selectionBorderResources!.WhiteBrush, thickness * w, selectionBorderResources.DashLineStyle);
                    }
                    break;
                case VideoControllerPointShape.Point:
                    {
                        var size = GetPointMarkerSize(PreviewAreaZoom);
                        // A point marker grows by four strokes when hovered and two when selected.
                        // At zoom 1 the radius 3 becomes 7 when hovered.
                        var stroke = isSelected ? thickness * 4
                            : point.IsSelected ? thickness * 2
                            : 0;
                        var e = new Vortice.Direct2D1.Ellipse(pos, size / 2 + stroke, size / 2 + stroke);

                        devicesAndContext!.DeviceContext.FillEllipse(e, selectionBorderResources!.WhiteBrush);
                        if (point.IsSelected)
                        {
                            // The selected fill is inset by two strokes from the white disk, which
                            // leaves a white ring around the selection color.
                            var se = new Vortice.Direct2D1.Ellipse(pos, size / 2 + stroke - (thickness * 2), size / 2 + stroke - (thickness * 2));
                            devicesAndContext!.DeviceContext.FillEllipse(se, selectionBorderResources!.PointSelectBrush);
                        }
                    }
                    break;
            }
        }

        private void DrawControllerLine(VideoController controller, DrawDescription desc)
        {
            var thickness = GetMarkerStrokeThickness(PreviewAreaZoom);
            switch (controller.Connection)
            {
                case VideoControllerPointConnection.Line:
                    // Line joins neighboring points. Loop also joins the last point back to the
                    // first through the modulo.
                    for (int i = 0; i < controller.Points.Length - 1; i++)
                    {
                        var point = controller.Points[i].GetWorldPosition(desc);
                        var nextPoint = controller.Points[i + 1].GetWorldPosition(desc);

                        var p = new Vector2(point.X, point.Y);
                        var n = new Vector2(nextPoint.X, nextPoint.Y);

                        devicesAndContext!.DeviceContext.DrawLine(p, n, selectionBorderResources!.WhiteBrush, thickness, selectionBorderResources.DashLineStyle);
                    }
                    break;
                case VideoControllerPointConnection.Loop:
                    for (int i = 0; i < controller.Points.Length; i++)
                    {
                        var point = controller.Points[i].GetWorldPosition(desc);
                        var nextPoint = controller.Points[(i + 1) % controller.Points.Length].GetWorldPosition(desc);

                        var p = new Vector2(point.X, point.Y);
                        var n = new Vector2(nextPoint.X, nextPoint.Y);

                        devicesAndContext!.DeviceContext.DrawLine(p, n, selectionBorderResources!.WhiteBrush, thickness, selectionBorderResources.DashLineStyle);
                    }
                    break;
            }
        }

        /// <summary>
        /// 編集枠を描画する
        /// </summary>
        private void DrawEditingItemRect()
        {
            if (timelineVideo is null) return;
            IVideoItem[] videoItems;
            // The items to frame: the dragged items during a drag; otherwise the item under the
            // pointer, or the whole selection if that item is selected; otherwise none.
            if (editingItems.Length != 0)
            {
                videoItems = editingItems;
            }
            else if (isMouseOverPreviewArea)
            {
                var pos = currentCursorPosition;
                var hoveredItem = timelineVideo.TimelineItemRects
                    .Where(x => !x.item.IsLocked)
                    .Where(x => IsMouseOver(x.rect, pos)
                        || (YMMSettings.Default.GetControlPointVisibility() is not ControlPointVisibility.Never
                            && (IsMouseOverKeyFrameMarker(x.item, timeline.VideoInfo.FPS, pos, out _)
                                || IsMouseOverEffectController(x.item, pos, out _, true, true)
                                || IsMouseOverItemController(x.item, pos, out _, true, true))))
                    .Select(x => x.item)
                    .FirstOrDefault();
                videoItems = timeline.SelectedItems.Contains(hoveredItem!) ? [.. timeline.SelectedItems.OfType<IVideoItem>()]
                    : hoveredItem is not null ? [hoveredItem]
                    : [];
            }
            else
            {
                videoItems = [];
            }

            lock (timelineVideo.TimelineItemRects)
            {
                var fps = timeline.VideoInfo.FPS;
                var selectedItem = timelineVideo.TimelineItemRects.FirstOrDefault(x => x.item == timeline.SelectedItem);

                var thickness = GetMarkerStrokeThickness(PreviewAreaZoom);
                var mediumSize = GetMediumMarkerSize(PreviewAreaZoom);
                var largeSize = GetLargeMarkerSize(PreviewAreaZoom);

                var drawSelectedItemOnly = false;
                if (selectedItem.item is not null && !selectedItem.item.IsLocked)
                {
                    // Handles are drawn only for the selected, unlocked item, and only when the
                    // visibility setting is on-selection, or on-mouse-over while the pointer is
                    // inside.
                    if (YMMSettings.Default.GetControlPointVisibility() is ControlPointVisibility.OnSelected
                        || (YMMSettings.Default.GetControlPointVisibility() is ControlPointVisibility.OnMouseOverPreviewArea && isMouseOverPreviewArea))
                    {
                        var item = selectedItem.item;
                        //ボイスアイテムの場合は字幕表示設定がカスタムの場合のみ表示
                        var isVoiceItemControllerVisible = item is not VoiceItem v || v.JimakuVisibility == JimakuVisibility.Custom;
                        var kindex = editingKeyFrameIndex;
                        ControllerPoint? cpoint = null;
                        // The hover target is found in the same priority as a press: effect point,
                        // then item point, then key frame marker. A key frame being dragged keeps
                        // its index.
                        if (cpoint is null && isVoiceItemControllerVisible) IsMouseOverEffectController(item, currentCursorPosition, out cpoint, true, true);
                        if (cpoint is null) IsMouseOverItemController(item, currentCursorPosition, out cpoint, true, true);
                        if (kindex == -1 && cpoint is null) IsMouseOverKeyFrameMarker(item, fps, currentCursorPosition, out kindex);

                        // With the pointer on a handle, the rotation and resize markers are left
                        // out further down, and only the frame is drawn.
                        drawSelectedItemOnly = kindex != -1 || cpoint is not null;

                        foreach (var c in selectedItem.controllers)
                        {
                            DrawControllerLine(c, selectedItem.drawDescription);
                            foreach (var p in c.Points)
                            {
                                DrawControllerPoint(p, selectedItem.drawDescription, p == cpoint);
                            }
                        }
                        // Each key frame marker is a dashed square, drawn three strokes wide when
                        // hovered or dragged.
                        var kfMarkers = GetKeyFrameMarkerPoints(item, fps);

                        for (int i = 0; i < kfMarkers.Length; i++)
                        {
                            var marker = kfMarkers[i];
                            var markerRect = new RawRectF(marker.X - largeSize / 2, marker.Y - largeSize / 2, marker.X + largeSize / 2, marker.Y + largeSize / 2);

                            var w = i == kindex ? 3 : 1;
                            devicesAndContext!.DeviceContext.DrawRectangle(markerRect, selectionBorderResources!.WhiteBrush, thickness * w, selectionBorderResources.DashLineStyle);

                            if (i != 0)
                            {
                                var prevPoint = kfMarkers[i - 1];

                                var markerDiff = marker - prevPoint;
                                // startFrame is the frame of the previous marker and endFrame is
                                // the length of the segment in frames, not an absolute frame.
                                var startFrame = i == 1 ? 0 : item.KeyFrames.Frames[i - 2];
                                var endFrame = i - 1 >= item.KeyFrames.Frames.Count ? item.Length - startFrame : item.KeyFrames.Frames[i - 1] - startFrame;
                                // Dots along the path: at most one per 8 screen pixels, one per
                                // frame and 50 in all. Markers 400 video pixels apart at zoom 0.5
                                // give 25 dots when the segment spans 25 frames or more.
                                var frameCount = Math.Min(Math.Min(endFrame, (int)(markerDiff.Length() * PreviewAreaZoom / 8)), 50);
                                for (int frameIndex = 0; frameIndex < frameCount; frameIndex++)
                                {
                                    var frame = (int)(startFrame + (((double)endFrame * frameIndex) / frameCount));
                                    var framePoint = new Vector2((float)item.X.GetValue(frame, item.Length, fps), (float)item.Y.GetValue(frame, item.Length, fps));
                                    // At the middle sample a triangle pointing along the motion
                                    // replaces the dot, so the path shows its direction.
                                    if (frameIndex != 0 && frameIndex == frameCount / 2)
                                    {
                                        var prevframe = (int)(startFrame + (((double)endFrame * (frameIndex - 1)) / frameCount));
                                        var prevcpoint = new Vector2((float)item.X.GetValue(prevframe, item.Length, fps), (float)item.Y.GetValue(prevframe, item.Length, fps));
                                        var normal = Vector2.Normalize(framePoint - prevcpoint) * MathF.Max(4, 4 / PreviewAreaZoom);
                                        var triangle = new Vector2[]
                                        {
                                            framePoint + normal,
                                            framePoint + Vector2.Transform(normal, Matrix3x2.CreateRotation(MathF.PI * 2 / 3)),
                                            framePoint + Vector2.Transform(normal, Matrix3x2.CreateRotation(-MathF.PI * 2 / 3))
                                        };
                                        for (int triangleIndex = 0; triangleIndex < triangle.Length; triangleIndex++)
                                        {
                                            var p = triangle[triangleIndex];
                                            var p2 = triangle[(triangleIndex + 1) % 3];
                                            devicesAndContext!.DeviceContext.DrawLine(p, p2, selectionBorderResources!.WhiteBrush, thickness);
                                        }
                                    }
                                    else
                                    {
                                        devicesAndContext!.DeviceContext.FillEllipse(new Vortice.Direct2D1.Ellipse(framePoint, thickness, thickness), selectionBorderResources!.WhiteBrush);
                                    }
                                }
                            }
                        }

                        if (isVoiceItemControllerVisible)
                        {
                            // Only controllers of the last owner are drawn, the same set
                            // IsMouseOverEffectController lets the user grab.
                            var lastControllerEffect = selectedItem.drawDescription.Controllers
                                .Select(x => x.Owner)
                                .LastOrDefault();

                            foreach (var controller in selectedItem.drawDescription.Controllers
                                .Where(c => c.Owner == lastControllerEffect))
                            {
                                DrawControllerLine(controller, selectedItem.drawDescription);

                                foreach (var point in controller.Points)
                                {
                                    DrawControllerPoint(point, selectedItem.drawDescription, point == cpoint);
                                }
                            }
                        }
                    }
                }

                // Controller handles are already drawn, so nothing else is needed when there are
                // no items to frame.
                if (videoItems.Length == 0) return;

                // Distinct drops rectangles that match more than one entry of the item list, so
                // each frame is drawn once.
                foreach (var (item, rect, _, _) in videoItems
                    .SelectMany(rectItem => timelineVideo.TimelineItemRects
                        .Where(x => x.item == rectItem))
                    .Distinct())
                {
                    if (item is null) continue;

                    var sizeControllerSize = GetSmallMarkerSize(rect, PreviewAreaZoom);
                    if (!drawSelectedItemOnly)
                    {
                        var rindex = editingRotationPoint;
                        var sindex = editingResizePoint;
                        // A marker being dragged stays highlighted. A resize marker is looked up
                        // only when no rotation marker is active.
                        if (rindex == -1) IsMouseOverRotationMarker(rect, currentCursorPosition, out rindex);
                        if (rindex == -1 && sindex == -1) IsMouseOverResizeMarker(rect, currentCursorPosition, out sindex);

                        var resizeMarkers = GetResizeMarkerPoints(rect);
                        for (var i = 0; i < resizeMarkers.Length; i++)
                        {
                            var marker = resizeMarkers[i];

                            var w = sindex == i ? 3 : 1;
                            devicesAndContext!.DeviceContext.DrawRectangle(new RawRectF(marker.X - sizeControllerSize / 2, marker.Y - sizeControllerSize / 2, marker.X + sizeControllerSize / 2, marker.Y + sizeControllerSize / 2), selectionBorderResources!.WhiteBrush, thickness * w, selectionBorderResources.SolidLineStyle);
                        }

                        var rotationMarkers = GetRotationMarkerPoints(rect);
                        for (var i = 0; i < rotationMarkers.Length; i++)
                        {
                            var marker = rotationMarkers[i];

                            var w = rindex == i ? 3 : 1;
                            devicesAndContext!.DeviceContext.DrawEllipse(new Vortice.Direct2D1.Ellipse(new Vector2(marker.X, marker.Y), sizeControllerSize / 2, sizeControllerSize / 2), selectionBorderResources!.WhiteBrush, thickness * w, selectionBorderResources.DashLineStyle);
                        }
                    }
                    // The dashed frame is clamped to the canvas plus one marker size, so an item
                    // far off screen still shows its edge just outside the canvas border.
                    var strokeThicknessAdjustedRect = new RawRectF(Math.Max(-timeline.VideoInfo.Width / 2f - sizeControllerSize, rect.Left), Math.Max(-timeline.VideoInfo.Height / 2f - sizeControllerSize, rect.Top), Math.Min(timeline.VideoInfo.Width / 2f + sizeControllerSize, rect.Right), Math.Min(timeline.VideoInfo.Height / 2f + sizeControllerSize, rect.Bottom));
                    devicesAndContext!.DeviceContext.DrawRectangle(new RawRectF(strokeThicknessAdjustedRect.Left, strokeThicknessAdjustedRect.Top, strokeThicknessAdjustedRect.Right, strokeThicknessAdjustedRect.Bottom), selectionBorderResources!.WhiteBrush, thickness, selectionBorderResources.DashLineStyle);
                }

                // A full-height guide at the snapped X and a full-width guide at the snapped Y;
                // both are cleared at the start of the next Edit pass.
                if (snapX is not null)
                {
                    devicesAndContext!.DeviceContext.DrawLine(new Vector2(snapX.Value, -timeline.VideoInfo.Height / 2f), new Vector2(snapX.Value, timeline.VideoInfo.Height / 2f), selectionBorderResources!.WhiteBrush, thickness, selectionBorderResources.DashLineStyle);
                }
                if (snapY is not null)
                {
                    devicesAndContext!.DeviceContext.DrawLine(new Vector2(-timeline.VideoInfo.Width / 2f, snapY.Value), new Vector2(timeline.VideoInfo.Width / 2f, snapY.Value), selectionBorderResources!.WhiteBrush, thickness, selectionBorderResources.DashLineStyle);
                }
            }
        }

        private void Present()
        {
            // Sync interval 0 with tearing allowed shows the frame at once, without waiting for
            // vertical blank; playback timing comes from the loop's own delay.
            renderTarget!.SwapChain.Present(0, PresentFlags.AllowTearing);
        }

        private async Task ResumeIfCrashedAsync()
        {
            if (!IsCrashed) return;
            // A crashed task has completed but is still stored. Ending it first clears the field,
            // so the BeginVideoTask null check lets a new task start.
            if (videoTask?.IsCompleted ?? false)
            {
                await EndVideoTaskAsync();
            }
            await BeginVideoTaskAsync();
        }

        public override async Task TogglePlayAsync()
        {
            // The restart follows the base command, so play, stop and seek each also try to revive
            // a crashed preview.
            await base.TogglePlayAsync();

            await ResumeIfCrashedAsync();
        }

        public override async Task StopAsync()
        {
            await base.StopAsync();

            await ResumeIfCrashedAsync();
        }

        public override async Task SeekAsync(TimeSpan time)
        {
            await base.SeekAsync(time);

            await ResumeIfCrashedAsync();
        }

        /// <summary>
        /// Renders on a context and cache of its own, so it does not share or disturb the preview
        /// loop's resources.
        /// </summary>
        public Bitmap GetBitmap(bool alpha)
        {
            using var devices = new GraphicsDevices();
            using var devicesAndContext = devices.CreateContext();
            using var renderTarget = RenderCurrentFrameBitmap(devicesAndContext, alpha);
            // The stream is not disposed, because a GDI+ Bitmap built from a stream needs that
            // stream for its whole lifetime.
            var ms = new MemoryStream();
            SaveBitmapToStream(devices, renderTarget, ms, ContainerFormatGuids.Bmp);
            // The encoder leaves the position at the end; the Bitmap constructor reads from the
            // current position.
            ms.Seek(0, SeekOrigin.Begin);
            return new Bitmap(ms);
        }

        private static void SaveBitmapToStream(GraphicsDevices devices, ID2D1Bitmap bitmap, Stream stream, Guid container)
        {
            // A WIC encoder for the given container, with a Direct2D image encoder that writes the
            // GPU bitmap into a WIC frame.
            using var wic = new IWICImagingFactory2();
            using var encoder = wic.CreateEncoder(container);
            using var imageEncoder = wic.CreateImageEncoder(devices.D2D.Device);
            encoder.Initialize(stream, BitmapEncoderCacheOption.NoCache);

            using var frame = encoder.CreateNewFrame(out var bag);
            try
            {
                // Null means no encoder options are set, so the property bag from CreateNewFrame
                // is only disposed.
                frame.Initialize(null!);

                var desc = new WICImageParameters()
                {
                    PixelFormat = new Vortice.DCommon.PixelFormat(Vortice.DXGI.Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied),
                    DpiX = 96,
                    DpiY = 96,
                    Left = 0,
                    Top = 0,
                    PixelWidth = bitmap.PixelSize.Width,
                    PixelHeight = bitmap.PixelSize.Height,
                };

                imageEncoder.WriteFrame(bitmap, frame, desc);

                // The frame is committed before the encoder, as WIC requires, and then the stream
                // is flushed so all bytes are written out.
                frame.Commit();
                encoder.Commit();
                stream.Flush();
            }
            finally
            {
                bag?.Dispose();
            }
        }

        private ID2D1Bitmap1 RenderCurrentFrameBitmap(IGraphicsDevicesAndContext devicesAndContext, bool alpha)
        {
            // The Target option lets the bitmap become the device context target below. The stride
            // of width × 4 matches the four bytes per BGRA pixel.
            var bitmapProperties = new BitmapProperties1(
                new Vortice.DCommon.PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied),
                96,
                96,
                BitmapOptions.Target);

            // A fresh TimelineSource, used for export, is made on every call, so nothing is shared
            // with the preview loop's cache.
            using var timelineVideo = new TimelineSource(devicesAndContext, new Scene(timeline, scenes, []));
            //フレームバッファ作成
            var frameBuffer = devicesAndContext.DeviceContext.CreateBitmap(new SizeI(timeline.VideoInfo.Width, timeline.VideoInfo.Height), 0, timeline.VideoInfo.Width * 4, bitmapProperties);
            //フレームバッファ書き込み
            var frame = timeline.VideoInfo.GetFrameFrom(Position);
            timelineVideo.Update(timeline.VideoInfo.GetTimeFrom(frame), TimelineSourceUsage.ExportImage);

            devicesAndContext.DeviceContext.Target = frameBuffer;
            devicesAndContext.DeviceContext.BeginDraw();
            // Transparent export clears to alpha 0; otherwise the background is opaque black.
            devicesAndContext.DeviceContext.Clear(new Color4(0, 0, 0, alpha ? 0 : 1));
            devicesAndContext.DeviceContext.DrawImage(timelineVideo.Output, new Vector2(timeline.VideoInfo.Width / 2f, timeline.VideoInfo.Height / 2f));
            devicesAndContext.DeviceContext.EndDraw();

            devicesAndContext.DeviceContext.Target = null!;
            // The caller owns the returned bitmap and disposes it.
            return frameBuffer;
        }

        public void SaveImage(string filePath, bool alpha)
        {
            //ファイル出力
            var container = ContainerFormatGuids.Png;
            // PNG is the default; a .jpg or .jpeg ending in any letter case selects JPEG.
            // FileMode.Create overwrites an existing file.
            if (filePath.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase) || filePath.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase)) container = ContainerFormatGuids.Jpeg;
            using var devices = new GraphicsDevices();
            using var devicesAndContext = devices.CreateContext();
            using var frameBuffer = RenderCurrentFrameBitmap(devicesAndContext, alpha);
            using var fs = new FileStream(filePath, FileMode.Create);
            SaveBitmapToStream(devices, frameBuffer, fs, container);
        }

        public void SaveImageToClipboard()
        {
            using var f = new TemporaryFile("tmp");
            // Written opaque (alpha false). SaveImage picks its format from the file name, so the
            // format depends on the temporary file's name.
            SaveImage(f.FullName, false);
            Clipboard.SetImage(new BitmapImage(new(f.FullName)));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stopping the task first keeps the render thread from touching devices or host
                // handlers after they are released below. The disposer then releases the
                // subscriptions and anything the task left behind.
                IsCrashed = false;
                EndVideoTask();
                UnSubscribeHost();
                UserDictionary.Default.AsteriskWordSetsChanged -= OnAsteriskWordSetsChanged;
                disposer?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
