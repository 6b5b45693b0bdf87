/*
 * Drives one item's box in a timeline editor. It turns the item's frame, length and layer into
 * pixel position and size using the zoom and layer-height settings, and turns mouse commands into
 * selection, move, resize and lock calls on the Timeline. The constructor subscribes to the item,
 * the layer settings, the video info, the global settings and its own PropertyChanged, then
 * computes every derived value once; each handler then recomputes only what the changed property
 * affects. Viewport changes recompute the content end markers, key frame markers, label offset
 * and, for audio items, a waveform bitmap that is loaded asynchronously and cancelled when a newer
 * load starts. Dispose detaches all of these.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive.Joins;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.UndoRedo;
using YukkuriMovieMaker.Views;
using static YukkuriMovieMaker.Plugin.SettingsBase<YukkuriMovieMaker.Settings.YMMSettings>;

namespace YukkuriMovieMaker.ViewModels
{
    public class TimelineItemViewModel : Bindable, IDisposable, IFastCanvasItemsControlViewModel
    {
        /// <summary>
        /// Holds the Rx subscriptions made in the constructor; the plain .NET event handlers are
        /// not in here and are detached separately by RemoveEvents.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable disposer = new();

        /// <summary>
        /// None keeps the current waveform and bitmap and only reloads the visible range; Clear
        /// drops both first, used when the item's length or audio content changed and the old image
        /// no longer matches.
        /// </summary>
        private enum ThumbRefresh
        {
            None,
            Clear,
        }

        #region Binding property
        private bool isSelected;
        public bool IsSelected { get => isSelected; private set => Set(ref isSelected, value); }
        private System.Windows.Media.Color color;
        public System.Windows.Media.Color Color { get => color; private set => Set(ref color, value); }
        private string label;
        public string Label { get => label; private set => Set(ref label, value); }
        private double labelX;
        public double LabelX { get => labelX; private set => Set(ref labelX, value, nameof(LabelMargin)); }
        /// <summary>
        /// Has no field of its own: it is rebuilt from LabelX, whose setter passes this property's
        /// name to Set.
        /// </summary>
        public Thickness LabelMargin => new(LabelX, 0, 0, 0);
        private string description;
        public string Description { get => description; private set => Set(ref description, value); }
        private bool isMouseOvered;
        public bool IsMouseOvered { get => isMouseOvered; private set => Set(ref isMouseOvered, value); }
        private bool isGroupItemsMouseOvered;
        public bool IsGroupItemsMouseOvered { get => isGroupItemsMouseOvered; private set => Set(ref isGroupItemsMouseOvered, value); }
        private bool isLocked;
        public bool IsLocked { get => isLocked; private set => Set(ref isLocked, value); }
        private bool isHidden;
        public bool IsHidden { get => isHidden; private set => Set(ref isHidden, value); }
        private double left;
        public double Left { get => left; private set => Set(ref left, value); }
        private double top;
        public double Top { get => top; private set => Set(ref top, value); }
        private double width;
        public double Width { get => width; private set => Set(ref width, value); }
        private double height;
        public double Height { get => height; private set => Set(ref height, value); }
        /// <summary>
        /// Pixel offsets from the item's left edge of the content separation markers that fall in
        /// the visible part; UpdateEndLinesX edits it in place.
        /// </summary>
        public ObservableCollection<double> EndLinesX { get; } = new ObservableCollection<double>();
        private bool isEndLineVisible;
        public bool IsEndLineVisible { get => isEndLineVisible; private set => Set(ref isEndLineVisible, value); }
        /// <summary>
        /// One child view model per key frame index, grown or shrunk by UpdateKeyFramesX.
        /// </summary>
        public ObservableCollection<TimelineItemKeyFrameViewModel> KeyFramesX { get; } = new ObservableCollection<TimelineItemKeyFrameViewModel>();
        private bool isBackgroundImageVisible;
        public bool IsBackgroundImageVisible { get => isBackgroundImageVisible; private set => Set(ref isBackgroundImageVisible, value); }
        private System.Windows.Media.ImageSource backgroundImage;
        public System.Windows.Media.ImageSource BackgroundImage { get => backgroundImage; private set => Set(ref backgroundImage, value); }
        private AudioWaveform waveform;
        /// <summary>
        /// The bitmap was rendered at zoom waveformZoom for pixels waveformLeft through
        /// waveformLeft + waveformWidth, so dividing by that zoom and multiplying by the current
        /// one rescales it until a new bitmap arrives. Example: rendered from 200 with width 300 at
        /// zoom 100, zoom now 200: left margin 400, right margin Width − 400 − 600. A zero
        /// waveformZoom means no bitmap has loaded yet, so the margin is zero.
        /// </summary>
        public Thickness BackgroundImageMargin =>
            waveformZoom != 0 ?
            new Thickness(
                waveformLeft / waveformZoom * Default.TimelineZoom,
                0,
                Width - waveformLeft / waveformZoom * Default.TimelineZoom - waveformWidth / waveformZoom * Default.TimelineZoom,
                0)
            : default;

        /// <summary>
        /// Range and zoom of the last successfully loaded bitmap; only the continuation in
        /// UpdateThumbnail sets them.
        /// </summary>
        private int waveformLeft, waveformWidth;
        private double waveformZoom;

        private bool isClipping;
        public bool IsClipping { get => isClipping; private set => Set(ref isClipping, value); }

        public System.Windows.Input.ICommand DragStartCommand { get; }
        public System.Windows.Input.ICommand DragCompleteCommand { get; }
        public System.Windows.Input.ICommand ResizeHeadCommand { get; }
        public System.Windows.Input.ICommand ResizeFootCommand { get; }
        public System.Windows.Input.ICommand MoveCommand { get; }
        public System.Windows.Input.ICommand SelectCommand { get; }
        public System.Windows.Input.ICommand SelectCommand2 { get; }
        public System.Windows.Input.ICommand DisableChangeSelectionCommand { get; }

        public System.Windows.Input.ICommand MouseEnterCommand { get; }
        public System.Windows.Input.ICommand MouseLeaveCommand { get; }
        public System.Windows.Input.ICommand ToggleLockCommand { get; }

        /// <summary>
        /// Cancels the previous waveform load when UpdateThumbnail starts a new one; null when
        /// there is none to cancel.
        /// </summary>
        private System.Threading.CancellationTokenSource? cancellationTokenSource = null;

        private bool isMiniItem;
        public bool IsMiniItem { get => isMiniItem; private set => Set(ref isMiniItem, value); }
        #endregion


        #region Field
        private readonly Scenes scenes;
        private readonly Timeline timeline;
        public IItem Item { get; }

        /// <summary>
        /// The KeyFrames instance whose events are subscribed, kept so the handlers can be removed
        /// from that same instance after Item.KeyFrames is replaced.
        /// </summary>
        private KeyFrames? currentKeyFrames;

        /// <summary>
        /// Shared by the view models of all items: group id of the hovered item, 0 when none is
        /// hovered or it has no group.
        /// </summary>
        private readonly IReactiveProperty<int> MouseOveredItemsGroupID;

        /// <summary>
        /// Visible area of the timeline, in the same pixel coordinates as Left and Top.
        /// </summary>
        private readonly IReadOnlyReactiveProperty<Rect> viewport;

        private readonly UndoRedoManager undoRedoManager;

        /// <summary>
        /// Set once a click or drag has dealt with selection so that the release call (onMouseDown
        /// false) does not change it again; reset by the mouse-down call.
        /// </summary>
        private bool isSelectedCommandExecuted = false;
        #endregion


        public TimelineItemViewModel(Timeline timeline, Scenes scenes, IItem item, IReactiveProperty<int> MouseOveredItemsGroupID, IReadOnlyReactiveProperty<Rect> viewport, UndoRedoManager undoRedoManager)
        {
            this.undoRedoManager = undoRedoManager;
            this.timeline = timeline;
            this.scenes = scenes;
            Item = item;
            this.MouseOveredItemsGroupID = MouseOveredItemsGroupID;
            this.viewport = viewport;

            // Hovering any item changes this shared value, so every item re-evaluates its group
            // highlight.
            MouseOveredItemsGroupID
                .Subscribe(_ => UpdateIsGroupItemsMouseOvered())
                .AddTo(disposer);

            MouseEnterCommand = new ActionCommand(_ => true, _ =>
            {
                IsMouseOvered = true;
                // Publishing the group lets the other items of that group highlight themselves as
                // well.
                MouseOveredItemsGroupID.Value = item.Group;
            });
            MouseLeaveCommand = new ActionCommand(_ => true, _ =>
            {
                IsMouseOvered = false;
                // Cleared only if it still holds this item's group, so a leave arriving after
                // another item's enter does not wipe that item's value.
                if (MouseOveredItemsGroupID.Value == item.Group)
                {
                    MouseOveredItemsGroupID.Value = 0;
                }
            });
            // The mouse-down path leaves an already selected item alone so a multi-selection can
            // be dragged; SelectCommand2 applies the selection on release unless a move, resize or
            // DisableChangeSelectionCommand set the flag, and then resets it for the next click.
            SelectCommand = new ActionCommand(_ => true, _ => SelectItemWithKeyboardStatus(timeline, item, true));
            SelectCommand2 = new ActionCommand(_ => true, _ =>
            {
                SelectItemWithKeyboardStatus(timeline, item, false);
                isSelectedCommandExecuted = false;
            });
            DisableChangeSelectionCommand = new ActionCommand(_ => true, _ => isSelectedCommandExecuted = true);

            // Captured by the command closures and recorded in DragStartCommand; ResizeFootCommand
            // reads dragItemLength.
            int dragItemFrame = 0;
            int dragItemLength = 0;
            int dragItemLayer = 0;
            DragStartCommand = new ActionCommand(
                _ => true,
                x =>
                {
                    // Matches only Alt on its own, not Alt combined with other modifiers.
                    if (Keyboard.Modifiers == ModifierKeys.Alt)
                    {
                        //Altキーが押されている場合は選択中のアイテムをコピーして、コピー元を掴んだようにする
                        timeline.UnsafeCloneWithoutCollision();
                    }
                    dragItemFrame = item.Frame;
                    dragItemLength = item.Length;
                    dragItemLayer = item.Layer;

                    // Runs on the whole moving set before any delta is applied.
                    timeline.ResolveItemCollision(timeline.SelectedAndGroupedItems);
                });
            MoveCommand = new ActionCommand(_ => true, x =>
            {
                if (x is TimelineItemDragEventArgs e)
                {
                    isSelectedCommandExecuted = true;

                    var dframe = 0;
                    var dlayer = 0;
                    (dframe, dlayer) = GetDeltaFrameAndLayer(e);

                    // Frame under the pointer: item start plus the pointer's offset inside the
                    // item plus dframe. Example at zoom 100: StartPoint.X 50 gives 50 frames, so
                    // Frame 300 and dframe 20 give 370.
                    var cursorFrame = item.Frame + GetFrame(e.StartPoint) + dframe;
                    var frameOffset = 0;
                    var snapDistance = 0;
                    if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        // Converts the pixel snap distance into frames, e.g. 10 px at zoom 200
                        // gives 5 frames; with Shift held it stays 0 and snapping is skipped.
                        snapDistance = (int)(Default.SnapTargetPixelDistance / Default.TimelineZoom * 100);
                    }

                    // The moving set is excluded so items never collide with themselves; the
                    // plural query lists items on the target layer overlapping the item's new
                    // span, the singular one the item sitting on the cursor frame.
                    var otherItems = timeline.Items.Except(timeline.SelectedAndGroupedItems);
                    var atCursorItemsExceptBefore = otherItems.Where(other => item.Layer + dlayer == other.Layer).Where(other => other.IntersectsWith(item.Frame + dframe, item.Length));
                    var atCursorItemExceptBefore = otherItems.Where(other => item.Layer + dlayer == other.Layer).FirstOrDefault(other => other.IntersectsWith(cursorFrame, 1));
                    // Cursor in a gap and every overlapping item ending at or before it:
                    // frameOffset moves the start to the latest end. Example: another item ends at
                    // 200, Frame 150, dframe 10, so offset 40 and 150 + 10 + 40 = 200.
                    if (atCursorItemExceptBefore == null && atCursorItemsExceptBefore.Any(x => x.Frame + x.Length <= cursorFrame) && !atCursorItemsExceptBefore.Any(x => cursorFrame < x.Frame))
                    {
                        frameOffset = atCursorItemsExceptBefore.Select(x => x.Frame + x.Length).Max() - item.Frame - dframe;
                    }
                    else if (atCursorItemExceptBefore == null && !atCursorItemsExceptBefore.Any(x => x.Frame + x.Length <= cursorFrame) && atCursorItemsExceptBefore.Any(x => cursorFrame < x.Frame))
                    {
                        frameOffset = atCursorItemsExceptBefore.Select(x => x.Frame).Min() - item.Frame - item.Length - dframe;
                    }
                    else
                    {
                        // Otherwise snap normally, offering the start, the end and each key frame
                        // in absolute frames as candidate points.
                        if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                        {
                            dframe = timeline.GetSnappedDelta(
                                [
                                    item.Frame,
                                    item.Frame + item.Length,
                                    ..item.KeyFrames.Frames.Select(frame => item.Frame + frame)
                                ],
                                item.Layer,
                                dframe,
                                snapDistance,
                                Default.SnapTargetLayerDistance,
                                timeline.SelectedAndGroupedItems);
                        }
                    }
                    timeline.MoveSelectedAndGroupedItems(dframe, dlayer, frameOffset);
                }
            });
            // Selecting first guarantees that the length change, which acts on the selection,
            // includes this item.
            ResizeHeadCommand = new ActionCommand(_ => true, x =>
            {
                if (!IsSelected)
                {
                    timeline.SelectItem(item);
                }

                if (x is TimelineItemDragEventArgs e)
                {
                    isSelectedCommandExecuted = true;

                    var dframe = GetDeltaFrameAndLayer(e).Item1;
                    var snapDistance = 0;
                    if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        snapDistance = (int)(Default.SnapTargetPixelDistance / Default.TimelineZoom * 100);

                        // Only the start edge is offered for snapping when resizing the head.
                        dframe = timeline.GetSnappedDelta([item.Frame], item.Layer, dframe, snapDistance, Default.SnapTargetLayerDistance, timeline.SelectedAndGroupedItems);
                    }
                    // Despite the name, true means Direct mode: Shift flips the configured
                    // default, so default Direct with Shift gives Chain and default Chain with
                    // Shift gives Direct.
                    var shiftIsPressed = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ^ (Default.GetResizeNeighborAffectMode() == NeighborAffectMode.Direct);
                    timeline.ChangeSelectedAndGroupedItemsLength(dframe, true, shiftIsPressed ? NeighborAffectMode.Direct : NeighborAffectMode.Chain);
                }
            });
            ResizeFootCommand = new ActionCommand(_ => true, x =>
            {
                if (!IsSelected)
                {
                    timeline.SelectItem(item);
                }

                if (x is TimelineItemDragEventArgs e)
                {
                    isSelectedCommandExecuted = true;

                    var dframe = GetDeltaFrameAndLayer(e).Item1;
                    // Removes the growth already applied since drag start. Example: length 100 at
                    // start, now 120, pointer delta 30 frames gives 30 − 20 = 10.
                    dframe -= item.Length - dragItemLength;

                    var snapDistance = (int)(Default.SnapTargetPixelDistance / Default.TimelineZoom * 100);
                    if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        // Extra snap points at the content separations: positive times converted
                        // to frames and made absolute, stopping at the first one past the new end
                        // plus the snap distance; none when there are no separations or the
                        // playback rate is 0.
                        var secondFrames =
                            item.ContentSeparations.Any() && item.PlaybackRate != 0 ?
                            item.ContentSeparations
                            .Where(time => TimeSpan.Zero < time)
                            .Select(time => timeline.VideoInfo.GetFrameFrom(time))
                            .TakeWhile(frame => frame < item.Length + dframe + snapDistance)
                            .Select(frame => item.Frame + frame)
                            : Enumerable.Empty<int>();

                        dframe = timeline.GetSnappedDelta([item.Frame + item.Length, .. secondFrames], item.Layer, dframe, snapDistance, Default.SnapTargetLayerDistance, timeline.SelectedAndGroupedItems);
                    }

                    var shiftIsPressed = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ^ (Default.GetResizeNeighborAffectMode() == NeighborAffectMode.Direct);
                    timeline.ChangeSelectedAndGroupedItemsLength(dframe, false, shiftIsPressed ? NeighborAffectMode.Direct : NeighborAffectMode.Chain);
                }
            });
            // Recorded once here so a whole drag, however many move or resize steps it took,
            // becomes a single undo step.
            DragCompleteCommand = new ActionCommand(_ => true, x =>
            {
                timeline.RefreshTimelineLengthAndMaxLayer();

                undoRedoManager.Record();
            });
            ToggleLockCommand = new ActionCommand(_ => true, _ =>
            {
                Item.IsLocked = !Item.IsLocked;
                undoRedoManager.Record();
            });

            // The second argument pushes the current value at once, so IsSelected is right from
            // construction.
            timeline.ObserveProperty(x => x.SelectedItems, true)
                .Subscribe(selectedItems => IsSelected = selectedItems.Contains(item))
                .AddTo(disposer);



            // These are plain events, not in disposer; RemoveEvents must detach each one, or these
            // publishers keep holding this view model.
            timeline.LayerSettings.PropertyChanged += LayerVisibilities_PropertyChanged;
            timeline.VideoInfo.PropertyChanged += VideoInfo_PropertyChanged;
            item.PropertyChanged += Item_PropertyChanged;
            Default.PropertyChanged += YMMSettings_PropertyChanged;
            PropertyChanged += TimelineItemViewModel_PropertyChanged;


            // Scrolling or resizing the view changes which markers, label offset and waveform
            // range are visible.
            viewport
                .Subscribe(rect =>
                {
                    UpdateEndLinesX();
                    UpdateKeyFramesX();
                    UpdateLabelX();
                    UpdateThumbnail(ThumbRefresh.None);
                })
                .AddTo(disposer);


            // Because TimelineItemViewModel_PropertyChanged is already attached, setting Width
            // below also triggers UpdateIsMiniItem and UpdateEndLinesX. Left and Width are set
            // before the end line and label updates that read them.
            LoadIItemProperty(nameof(IItem.ItemColor));
            LoadIItemProperty(nameof(IItem.Label));
            LoadIItemProperty(nameof(IItem.Description));
            LoadIItemProperty(nameof(IItem.IsLocked));
            LoadIItemProperty(nameof(IVideoItem.IsClippingWithObjectAbove));
            UpdateIsHidden();
            UpdateTimelineX();
            UpdateTimelineY();
            UpdateItemWidth();
            UpdateItemHeight();
            UpdateEndLinesX();
            UpdateLabelX();
            UpdateIsMiniItem();
            UpdateIsBackgroundImageVisible();
            UpdateIsGroupItemsMouseOvered();
            UpdateThumbnail(ThumbRefresh.None);
            SubscribeKeyFrames();
        }

        /// <summary>
        /// Disposes every key frame marker, moves the handlers onto the current Item.KeyFrames and
        /// rebuilds the markers from index 0; used at construction and whenever Item.KeyFrames is
        /// replaced.
        /// </summary>
        private void SubscribeKeyFrames()
        {
            UnSubscribeKeyFrames();
            foreach (var vm in KeyFramesX)
            {
                vm.Dispose();
            }
            KeyFramesX.Clear();
            currentKeyFrames = Item.KeyFrames;
            if (currentKeyFrames is not null)
            {
                currentKeyFrames.KeyFramesChanged += KeyFrames_KeyFramesChanged;
                currentKeyFrames.PropertyChanged += CurrentKeyFrames_PropertyChanged;
            }
            UpdateKeyFramesX();
        }

        private void UnSubscribeKeyFrames()
        {
            if (currentKeyFrames is not null)
            {
                currentKeyFrames.KeyFramesChanged -= KeyFrames_KeyFramesChanged;
                currentKeyFrames.PropertyChanged -= CurrentKeyFrames_PropertyChanged;
            }
            currentKeyFrames = null;
        }

        /// <summary>
        /// Mirrors every += in the constructor and SubscribeKeyFrames; Dispose calls it.
        /// </summary>
        private void RemoveEvents()
        {
            timeline.LayerSettings.PropertyChanged -= LayerVisibilities_PropertyChanged;
            timeline.VideoInfo.PropertyChanged -= VideoInfo_PropertyChanged;
            Item.PropertyChanged -= Item_PropertyChanged;
            Default.PropertyChanged -= YMMSettings_PropertyChanged;
            PropertyChanged -= TimelineItemViewModel_PropertyChanged;
            UnSubscribeKeyFrames();
        }

        private void CurrentKeyFrames_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            UpdateKeyFramesX();
        }

        private void KeyFrames_KeyFramesChanged(object? sender, KeyFramesChangedEventArgs e)
        {
            UpdateKeyFramesX();
        }

        /// <summary>
        /// Reacts to this object's own derived values: a new Width changes mini state and marker
        /// positions, and hover, visibility and mini changes decide whether a waveform should be
        /// shown.
        /// </summary>
        private void TimelineItemViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Width):
                    UpdateIsMiniItem();
                    UpdateEndLinesX();
                    break;
                case nameof(IsMouseOvered):
                    UpdateIsGroupItemsMouseOvered();
                    UpdateIsBackgroundImageVisible();
                    UpdateThumbnail(ThumbRefresh.None);
                    break;
                case nameof(IsBackgroundImageVisible):
                    UpdateThumbnail(ThumbRefresh.None);
                    break;
                case nameof(IsMiniItem):
                    UpdateThumbnail(ThumbRefresh.None);
                    break;
                case nameof(IsHidden):
                    UpdateThumbnail(ThumbRefresh.None);
                    break;
            }
        }

        private void LayerVisibilities_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            UpdateIsHidden();
        }

        /// <summary>
        /// Each item property recomputes only what depends on it; afterwards LoadIItemProperty
        /// copies the plain display values, ignoring names it does not handle.
        /// </summary>
        private void Item_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Item.IsHidden):
                    UpdateIsHidden();
                    UpdateThumbnail(ThumbRefresh.None);
                    break;
                case nameof(Item.Layer):
                    UpdateIsHidden();
                    UpdateTimelineY();
                    break;
                case nameof(Item.Frame):
                    UpdateTimelineX();
                    UpdateEndLinesX();
                    UpdateLabelX();
                    break;
                case nameof(Item.Length):
                    UpdateItemWidth();
                    UpdateEndLinesX();
                    UpdateKeyFramesX();
                    // The waveform is rebuilt for the new duration and the old bitmap dropped
                    // because it no longer lines up.
                    CreateWaveform();
                    UpdateThumbnail(ThumbRefresh.Clear);
                    break;
                case nameof(IAudioItem.ContentLength):
                case nameof(IAudioItem.ContentOffset):
                case nameof(IAudioItem.ContentSeparations):
                case nameof(IAudioItem.PlaybackRate):
                    UpdateEndLinesX();
                    CreateWaveform();
                    UpdateThumbnail(ThumbRefresh.Clear);
                    break;
                case nameof(Item.Group):
                    UpdateIsGroupItemsMouseOvered();
                    break;
                case nameof(Item.KeyFrames):
                    SubscribeKeyFrames();
                    UpdateKeyFramesX();
                    break;
                case nameof(IAudioItem.IsWaveformEnabled):
                    UpdateIsBackgroundImageVisible();
                    break;
                case nameof(AudioItem.AudioTrackIndex):
                    CreateWaveform();
                    UpdateThumbnail(ThumbRefresh.Clear);
                    break;
            }
            LoadIItemProperty(e.PropertyName!);
        }

        /// <summary>
        /// Zoom changes every pixel position, and BackgroundImageMargin is raised so the old bitmap
        /// rescales at once while a new one loads.
        /// </summary>
        private void YMMSettings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Settings.YMMSettings.TimelineZoom):
                    UpdateTimelineX();
                    UpdateItemWidth();
                    UpdateEndLinesX();
                    UpdateLabelX();
                    OnPropertyChanged(nameof(BackgroundImageMargin));
                    CreateWaveform();
                    UpdateThumbnail(ThumbRefresh.None);
                    break;
                case nameof(Settings.YMMSettings.LayerHeight):
                    UpdateTimelineY();
                    UpdateItemHeight();
                    CreateWaveform();
                    UpdateThumbnail(ThumbRefresh.None);
                    break;
                case nameof(Settings.YMMSettings.TimelineWaveformVisibility):
                    UpdateIsBackgroundImageVisible();
                    break;
            }
        }

        /// <summary>
        /// Separation times are converted to frames with the FPS, so the markers move when it
        /// changes.
        /// </summary>
        private void VideoInfo_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(VideoInfo.FPS):
                    UpdateEndLinesX();
                    UpdateKeyFramesX();
                    UpdateLabelX();
                    break;
            }
        }

        /// <summary>
        /// Only audio items qualify: shown when the item enables it, when the setting is Always, or
        /// when it is OnMouseOver and the item is hovered.
        /// </summary>
        private void UpdateIsBackgroundImageVisible()
        {
            TimelineWaveformVisibility timelineWaveformVisibility = Default.GetTimelineWaveformVisibility();

            IsBackgroundImageVisible =
                Item is IAudioItem audioItem
                && (audioItem.IsWaveformEnabled
                    || (IsMouseOvered && timelineWaveformVisibility == TimelineWaveformVisibility.OnMouseOver)
                    || timelineWaveformVisibility == TimelineWaveformVisibility.Always);
        }

        private void CreateWaveform()
        {
            if (Item is not IAudioItem audio)
            {
                waveform = null;
                return;
            }

            // Duration is length over FPS, e.g. 90 frames at 30 fps is 3 s; the height leaves 4
            // px, the same margin UpdateThumbnail allows in its visibility test.
            waveform = new(
                scenes,
                audio,
                TimeSpan.FromSeconds(audio.Length / (double)timeline.VideoInfo.FPS),
                (int)Width,
                (int)Height - 4,
                timeline.VideoInfo.FPS);
        }

        /// <summary>
        /// Cancels any pending load, drops the bitmap for items off screen, mini or hidden, then
        /// loads only the visible horizontal slice of the waveform.
        /// </summary>
        private void UpdateThumbnail(ThumbRefresh mode)
        {
            if (Item is not IAudioItem) return;

            if (mode == ThumbRefresh.Clear)
            {
                waveform = null;
                BackgroundImage = null;
            }

            cancellationTokenSource?.Cancel();
            cancellationTokenSource = null;

            var viewportRect = viewport.Value;

            // Off screen, too narrow or hidden: the bitmap and waveform are released instead of
            // kept.
            if (left + width < viewportRect.Left ||
                top + height - 4 < viewportRect.Top ||
                viewportRect.Right < left ||
                viewportRect.Bottom < top ||
                IsMiniItem ||
                IsHidden)
            {
                BackgroundImage = null;
                waveform = null;
                return;
            }

            if (!IsBackgroundImageVisible)
            {
                return;
            }

            if (waveform is null)
            {
                CreateWaveform();
            }

            cancellationTokenSource = new System.Threading.CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;

            // Visible range in pixels from the item's left edge, both ends inclusive. Example:
            // left 100, width 500, viewport X 300 width 200: from 200, to min(500, 600) − 100 − 1
            // = 399.
            var from = (int)Math.Max(0, Math.Max(viewportRect.X, left) - left);
            var to = (int)Math.Max(0, Math.Min(viewportRect.X + viewportRect.Width, left + width) - left - 1);
            var zoom = Default.TimelineZoom;

            // Nothing of the item lies in the viewport horizontally.
            if (to <= from)
            {
                return;
            }

            // Cancelled or failed loads leave the previous bitmap; zoom was captured before the
            // load, so the stored range matches the zoom the bitmap was made for even if zoom
            // changed meanwhile.
            _ = waveform?.LoadAsync(new(from, to), cancellationToken)?.ContinueWith(task =>
            {
                if (!task.IsCompletedSuccessfully) return;
                var (success, bitmap) = task.Result;
                if (success)
                {
                    BackgroundImage = bitmap;
                    waveformLeft = from;
                    waveformWidth = to - from + 1;
                    waveformZoom = zoom;
                    OnPropertyChanged(nameof(BackgroundImageMargin));
                }
            });
        }

        /// <summary>
        /// Copies simple display values from the item; IsClipping is only set for IVideoItem items.
        /// </summary>
        private void LoadIItemProperty(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(IItem.ItemColor):
                    Color = Item.ItemColor;
                    break;
                case nameof(IItem.Label):
                    Label = Item.Label;
                    break;
                case nameof(IItem.Description):
                    Description = Item.Description;
                    break;
                case nameof(IItem.IsLocked):
                    IsLocked = Item.IsLocked;
                    break;
                case nameof(IVideoItem.IsClippingWithObjectAbove):
                    if (Item is IVideoItem videoItem)
                        IsClipping = videoItem.IsClippingWithObjectAbove;
                    break;
            }
        }

        private void UpdateIsHidden()
        {
            // Hidden when the item itself is hidden or its layer is switched off; IsVisibles is
            // indexed by layer.
            IsHidden = Item.IsHidden || !timeline.LayerSettings.IsVisibles[Item.Layer];
        }

        private void UpdateTimelineX()
        {
            // TimelineZoom is pixels per 100 frames: frame 300 at zoom 50 gives 150 px.
            Left = Item.Frame * Default.TimelineZoom / 100;
        }

        private void UpdateTimelineY()
        {
            Top = Item.Layer * Default.LayerHeight;
        }

        private void UpdateItemWidth()
        {
            Width = Item.Length * Default.TimelineZoom / 100;
        }

        private void UpdateItemHeight()
        {
            Height = Default.LayerHeight;
        }

        private void UpdateEndLinesX()
        {
            _ = Item.ContentLength;
            double playbackRate = Item.PlaybackRate;
            _ = Item.ContentOffset;

            int videoFPS = timeline.VideoInfo.FPS;
            double timelineZoom = Default.TimelineZoom;

            // No markers when the playback rate is 0 or the item is a mini item.
            if (playbackRate == 0 || IsMiniItem)
            {
                EndLinesX.Clear();
                return;
            }

            // At most 1000 separations are used; each becomes a pixel offset inside the item,
            // those at 0 or left of the viewport are skipped, and the list stops at the first past
            // the item's width or the viewport's right edge.
            var maxContentSeparations = 1000;
            var endLines = Item.ContentSeparations
                .Take(maxContentSeparations)
                .Select(time => Math.Max(0, FrameTime.TimeToFrame(time, videoFPS)) * timelineZoom / 100)
                .Where(pos => 0 < pos && (viewport.Value.Left <= Left + pos))
                .TakeWhile(pos => pos <= Width && (Left + pos <= viewport.Value.Right))
                .ToList();

            // If any marker is under 2 px from the previous one (or from the item's start), all
            // are hidden. Example at zoom 100 (1 frame = 1 px): markers at frames 10 and 11 are 1
            // px apart, so none show.
            var closed = false;
            var beforeEndLine = 0.0;
            foreach (var endLine in endLines)
            {
                if (endLine - beforeEndLine < 2)
                {
                    closed = true;
                    break;
                }
                beforeEndLine = endLine;
            }

            if (closed)
            {
                EndLinesX.Clear();
            }
            else
            {
                // TakeWhile admits a marker exactly at Width; this removes it, since it sits on
                // the item's end edge.
                endLines = endLines.Where(x => x < Width).ToList();

                // Overwriting the shared prefix, appending and trimming from the end edits the
                // collection in place instead of clearing and refilling it.
                var min = Math.Min(endLines.Count, EndLinesX.Count);
                for (int i = 0; i < min; i++)
                {
                    EndLinesX[i] = endLines[i];
                }

                for (int i = min; i < endLines.Count; i++)
                {
                    EndLinesX.Add(endLines[i]);
                }

                while (endLines.Count < EndLinesX.Count)
                {
                    EndLinesX.RemoveAt(endLines.Count);
                }
            }
        }

        /// <summary>
        /// Reconciles only the count: markers beyond the number of frames are disposed and removed,
        /// and new ones are created for the missing indexes; existing ones are kept.
        /// </summary>
        private void UpdateKeyFramesX()
        {
            var keyFramesMaxLength = Item.KeyFrames.Frames.ToArray().Length;
            foreach (var vm in KeyFramesX.Skip(keyFramesMaxLength).ToList())
            {
                vm.Dispose();
                KeyFramesX.Remove(vm);
            }
            // Range starts at the current count. Example: 2 markers and 5 frames create indexes 2,
            // 3 and 4.
            var list = Enumerable.Range(KeyFramesX.Count, keyFramesMaxLength - KeyFramesX.Count).Select(i => new TimelineItemKeyFrameViewModel(timeline, Item, i, undoRedoManager)).ToList();
            foreach (var vm in list)
            {
                KeyFramesX.Add(vm);
            }
        }

        private void UpdateIsMiniItem()
        {
            // Items under 10 px wide get no end lines or waveform.
            IsMiniItem = Width < 10;
        }

        private void UpdateIsGroupItemsMouseOvered()
        {
            var group = Item.Group;
            var groupID = MouseOveredItemsGroupID.Value;
            var isMouseOvered = IsMouseOvered;
            // Group 0 counts as no group, so ungrouped items highlight only when hovered
            // themselves.
            IsGroupItemsMouseOvered = isMouseOvered || (group != 0 && group == groupID);
        }

        private void UpdateLabelX()
        {
            // Keeps the label in view when the item's left edge is scrolled off. Example: Left
            // 100, viewport left 250 gives 150; never negative.
            LabelX = Math.Max(viewport.Value.Left - Left, 0);
        }

        /// <summary>
        /// Frames come from the horizontal delta; layers are counted from where the pointer sits
        /// inside the layer, so a layer change happens only when the pointer crosses a layer edge.
        /// </summary>
        private static (int, int) GetDeltaFrameAndLayer(TimelineItemDragEventArgs arg)
        {
            var dframe = (int)(arg.Delta.X / Default.TimelineZoom * 100);
            var dlayer = 0.0;
            // Example with LayerHeight 50 and StartPoint.Y 20: Delta.Y −25 gives −55, i.e. −1
            // layer, while −15 gives −45, i.e. 0; Delta.Y 35 gives 54, i.e. 1. Casting to int
            // truncates toward zero.
            if (arg.Delta.Y < 0) dlayer = arg.Delta.Y - (Default.LayerHeight - arg.StartPoint.Y);
            else dlayer = arg.Delta.Y + arg.StartPoint.Y - 1;
            return (dframe, (int)(dlayer / Default.LayerHeight));
        }

        private static int GetFrame(Point v)
        {
            // Pixels to frames, truncated toward zero.
            return (int)(v.X / Default.TimelineZoom * 100);
        }

        /// <summary>
        /// Ctrl toggles, Shift selects a range, otherwise only this item is selected. On mouse down
        /// the flag is cleared and selection changes only for an unselected item; on release it is
        /// applied unless the flag is already set.
        /// </summary>
        private void SelectItemWithKeyboardStatus(Timeline timeline, IItem item, bool onMouseDown)
        {
            if (onMouseDown)
            {
                isSelectedCommandExecuted = false;
            }
            if (isSelectedCommandExecuted) return;
            // && binds tighter than ||: mouse down on an unselected item, or any release call.
            if (onMouseDown && !timeline.SelectedItems.Contains(item) || !onMouseDown)
            {
                isSelectedCommandExecuted = true;
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                {
                    // 選択状態を反転する
                    timeline.ToggleSelectionStatus(item);
                }
                else if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    // アイテム間をすべて選択する
                    timeline.SelectBetweenItems(item);
                }
                else
                {
                    // 単体でクリックされた
                    timeline.SelectItem(item);
                }
            }
        }

        /// <summary>
        /// Detaches the plain events first, then disposes the Rx subscriptions.
        /// </summary>
        public void Dispose()
        {
            RemoveEvents();
            disposer.Dispose();
        }
    }
}
