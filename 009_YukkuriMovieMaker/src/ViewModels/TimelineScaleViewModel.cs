/*
 * Drives the timeline ruler: it lays out tick marks from width, zoom, frame rate and scroll
 * offset, lays out empty gaps between items for the gap-deletion UI, and turns drags and wheel
 * input into cursor moves, scrolling and zoom changes. Pixels and frames are converted throughout
 * as x = frame * zoom / 100 - offset and frame = (x + offset) / zoom * 100. The constructor never
 * writes the offset itself; it reads TimelineOffsetX and asks scrollHorizontal for new values.
 * Every subscription goes into one CompositeDisposable released by Dispose.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Behaviors;
using DragBehavior = YukkuriMovieMaker.Views.Behaviors.DragBehavior;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.ViewModels
{
    public class TimelineScaleViewModel : Bindable, IDisposable
    {
        private readonly CompositeDisposable disposer = new CompositeDisposable();
        public IReadOnlyReactiveProperty<double> CurrentFrameX { get; }
        public IReadOnlyReactiveProperty<int> CursorFrame { get; }
        public IReadOnlyReactiveProperty<double> PlayFromX { get; }
        public IReadOnlyReactiveProperty<bool> IsPlaying { get; }
        /// <summary>
        /// Starts at 0 until the view reports its width; both layout pipelines below recompute
        /// whenever it changes.
        /// </summary>
        public IReactiveProperty<double> ActualWidth { get; } = new ReactivePropertySlim<double>(0);
        public ReactiveCollection<TimelineScaleItemViewModel> ScaleItems { get; } = new ReactiveCollection<TimelineScaleItemViewModel>();
        public ReactiveCollection<TimelineScaleSpaceViewModel> Spaces { get; } = new ReactiveCollection<TimelineScaleSpaceViewModel>();
        public ReactiveCommand<DragBehavior.DragCommandParameter> DragStartCommand { get; } = new ReactiveCommand<DragBehavior.DragCommandParameter>();
        public ReactiveCommand<DragBehavior.DragCommandParameter> DragDeltaCommand { get; } = new ReactiveCommand<DragBehavior.DragCommandParameter>();
        public ReactiveCommand<DragBehavior.DragCommandParameter> DragCompleteCommand { get; } = new ReactiveCommand<DragBehavior.DragCommandParameter>();
        public ReactiveCommand<MouseWheelEventArgs> ScrollCommand { get; } = new ReactiveCommand<MouseWheelEventArgs>();
        /// <summary>
        /// Mouse position in ruler coordinates; feeds CursorFrame and serves as a zoom anchor in
        /// ScrollCommand.
        /// </summary>
        public IReactiveProperty<Point> CursorPosition { get; } = new ReactivePropertySlim<Point>();

        public TimelineScaleViewModel(Timeline timeline, IReadOnlyReactiveProperty<double> TimelineOffsetX, Action<double> scrollHorizontal, UndoRedoManager undoRedoManager, IReadOnlyReactiveProperty<bool> isPlaying, IReadOnlyReactiveProperty<double> playFromX)
        {
            //幅が変わったら、目盛りを生成
            ActualWidth.CombineLatest(
                YMMSettings.Default.ObserveProperty(x => x.TimelineZoom),
                timeline.VideoInfo.ObserveProperty(x => x.FPS),
                TimelineOffsetX,
                (actualWidth, zoom, fps, timelineOffsetX) => (actualWidth, zoom, fps, timelineOffsetX))
                .Subscribe(pack =>
                {
                    var (actualWidth, zoom, fps, timelineOffsetX) = pack;
                    //幅、ズーム値から、使用する感覚(目盛りの感覚)を求める
                    int scaleLineInterval = toFrame(actualWidth);
                    if (scaleLineInterval < 1) scaleLineInterval = 1;
                    // Gives the frames spanned by about 13 pixels. For example, width 1000 at zoom
                    // 100 shows 1000 frames, so 1 frame per pixel gives 13. At zoom 50 it shows
                    // 2000 frames, which gives 26.
                    int toFrame(double length)
                    {
                        double lineW = (int)(length / zoom * 100) / length;//10, 20, 30...
                        return (int)(lineW * 13);//既定の幅、統一でもいい
                    }
                    // Snaps the raw interval to the closest typical span of at least 70% of it,
                    // and keeps the raw value if there is none. At 30 fps a raw 13 yields
                    // candidates 15, 30, 45 and so on, so 15 is chosen.
                    scaleLineInterval = GetTypicalLineSpans(fps)
                    .Where(x => scaleLineInterval * 0.7 <= x)
                    .OrderBy(x => Math.Abs(Math.Max(x - scaleLineInterval, -int.MaxValue)))
                    .DefaultIfEmpty(scaleLineInterval).First();

                    // unitLength is pixels per tick. beginIndex is the first tick at or right of
                    // the left edge, endIndex the last at or left of the right edge. Offset 100,
                    // width 1000 and 15 px per tick give 7 to 73, which is 67 ticks.
                    double unitLength = scaleLineInterval * zoom / 100;
                    int beginIndex = (int)Math.Ceiling(timelineOffsetX / unitLength);
                    int endIndex = (int)((timelineOffsetX + actualWidth) / unitLength);
                    int scaleLength = endIndex - beginIndex + 1;

                    //目盛りの数合わせる
                    while (ScaleItems.Count < scaleLength)
                        ScaleItems.Add(new TimelineScaleItemViewModel());
                    // Tick view models are reused; only the count changes, trimmed from the end.
                    while (scaleLength < ScaleItems.Count)
                        ScaleItems.Remove(ScaleItems.Last());
                    //目盛りの移動と設定
                    for (int i = 0; i < scaleLength; i++)
                    {
                        // The index is absolute, so large and middle ticks stay on the same frames
                        // while scrolling; index 10 is both large and middle.
                        ScaleItems[i].IsLarge.Value = (beginIndex + i) % 10 == 0;
                        ScaleItems[i].IsMiddle.Value = (beginIndex + i) % 5 == 0;
                        ScaleItems[i].TimeSpan.Value = Commons.FrameTime.FrameToTime(scaleLineInterval * (beginIndex + i), fps);
                        // Tick 7 with interval 15 at zoom 100 and offset 100 lands at 105 - 100 =
                        // 5 px.
                        ScaleItems[i].X.Value = scaleLineInterval * (beginIndex + i) * zoom / 100 - timelineOffsetX;
                    }
                })
                .AddTo(disposer);
            // Each Recorded, Undoed or Redoed event maps to a new object, which never equals the
            // previous one, so the combination re-emits and the gaps are recomputed after every
            // edit, undo or redo.
            ActualWidth.CombineLatest(
                YMMSettings.Default.ObserveProperty(x => x.TimelineZoom),
                YMMSettings.Default.ObserveProperty(x => x.DeleteTimelineSpaceUIVisibility),
                TimelineOffsetX,
                timeline.ObserveProperty(x => x.Items),
                Observable.FromEvent<EventHandler, EventArgs>(h => (s, e) => h(e), h => undoRedoManager.Recorded += h, h => undoRedoManager.Recorded -= h).Select(x => new object()).ToReadOnlyReactivePropertySlim().AddTo(disposer),
                Observable.FromEvent<EventHandler, EventArgs>(h => (s, e) => h(e), h => undoRedoManager.Undoed += h, h => undoRedoManager.Undoed -= h).Select(x => new object()).ToReadOnlyReactivePropertySlim().AddTo(disposer),
                Observable.FromEvent<EventHandler, EventArgs>(h => (s, e) => h(e), h => undoRedoManager.Redoed += h, h => undoRedoManager.Redoed -= h).Select(x => new object()).ToReadOnlyReactivePropertySlim().AddTo(disposer),
                (actualWidth, zoom, visibility, timelineOffsetX, items, _, _, _) => (actualWidth, zoom, visibility, timelineOffsetX, items))
                .ObserveOnUIDispatcher()
                .Subscribe(pack =>
                {
                    var (actualWidth, zoom, visibility, timelineOffsetX, items) = pack;
                    // When the feature is disabled, all gap views are removed and no gaps are
                    // computed.
                    if (YMMSettings.Default.GetDeleteTimelineSpaceUIVisibility() == DeleteTimelineSpaceUIVisibility.Disabled)
                    {
                        Spaces.Clear();
                        return;
                    }

                    // The visible frame range is derived from pixels. Offset 200 and width 800 at
                    // zoom 50 give frames 400 to 2000.
                    int viewStartFrame = (int)(timelineOffsetX / zoom * 100);
                    int viewEndFrame = (int)((timelineOffsetX + actualWidth) / zoom * 100);
                    var spaces = GetSpaces(items, viewStartFrame, viewEndFrame, timeline.Length).ToImmutableList();
                    // スペースの数を合わせる
                    while (Spaces.Count < spaces.Count)
                        Spaces.Add(new TimelineScaleSpaceViewModel());
                    while (spaces.Count < Spaces.Count)
                        Spaces.RemoveAt(Spaces.Count - 1);
                    // スペースの移動と設定
                    for (int i = 0; i < spaces.Count; i++)
                    {
                        // A gap at frame 400, 100 frames long, at zoom 50 and offset 200 gets left
                        // 0 and width 50, with fixed top 0 and height 26.
                        Spaces[i].Left = (spaces[i].frame * zoom) / 100 - timelineOffsetX;
                        Spaces[i].Width = (spaces[i].length * zoom) / 100;
                        Spaces[i].Top = 0;
                        Spaces[i].Height = 26;
                        Spaces[i].Frame = spaces[i].frame;
                    }
                })
                .AddTo(disposer);

            // Playhead x relative to the visible left edge; it falls below 0 or past the width
            // when the playhead is off-screen.
            CurrentFrameX = TimelineOffsetX.CombineLatest(YMMSettings.Default.ObserveProperty(x => x.TimelineZoom), timeline.ObserveProperty(x => x.CurrentFrame), (timelineOffsetX, zoom, frame) => frame * zoom / 100 - timelineOffsetX)
                .ToReadOnlyReactivePropertySlim(0)
                .AddTo(disposer);

            {
                // Drag state shared by the three drag handlers. timelineOffsetXFrom is the offset
                // at drag start, and scrollOffsetX sums the auto-scroll done during the drag.
                bool isDragging = false;
                double scrollOffsetX = 0;
                double timelineOffsetXFrom = 0;
                DragStartCommand.Subscribe(arg =>
                {
                    // A second start while dragging is ignored, so the first start's offset is
                    // kept.
                    if (isDragging)
                        return;

                    isDragging = true;

                    scrollOffsetX = 0;
                    timelineOffsetXFrom = TimelineOffsetX.Value;

                    // Running a delta at once lets a plain click move the cursor.
                    DragDeltaCommand.Execute(arg);
                    arg.Handled = true;
                })
                .AddTo(disposer);

                DragDeltaCommand.Subscribe(arg =>
                {
                    if (!isDragging)
                        return;

                    var o = ZOrderedWindowEnumerable.GetTopMainWindow();
                    // DragFrom and Delta are view coordinates, so the starting offset and
                    // accumulated auto-scroll are added to get a timeline position. Starting at
                    // offset 0 with the pointer at 500 after 300 px of auto-scroll, zoom 100 gives
                    // frame 800.
                    CommandSettings.Default[CommandType.MoveTimelineCursor].Execute((int)((timelineOffsetXFrom + arg.DragFrom.X + arg.Delta.X + scrollOffsetX) / YMMSettings.Default.TimelineZoom * 100), o);
                    // Pointer left of the ruler scrolls left by the overshoot, clamped so the
                    // offset stays at or above 0. With offset 50 and the pointer at -80, the delta
                    // becomes -50.
                    if (arg.DragFrom.X + arg.Delta.X < 0)
                    {
                        double delta = arg.DragFrom.X + arg.Delta.X;
                        delta = Math.Max(TimelineOffsetX.Value + delta, 0) - TimelineOffsetX.Value;
                        scrollHorizontal(TimelineOffsetX.Value + delta);
                        scrollOffsetX += delta;
                    }
                    else if (ActualWidth.Value < arg.DragFrom.X + arg.Delta.X)
                    {
                        // Pointer right of the ruler scrolls right by the overshoot, clamped to
                        // the timeline's pixel length minus the width, and to no less than 0.
                        double delta = arg.DragFrom.X + arg.Delta.X - ActualWidth.Value;
                        double timelineMaxOffsetX = (timeline.Length * YMMSettings.Default.TimelineZoom / 100);
                        double scrollMaxOffsetX = Math.Max(0, timelineMaxOffsetX - ActualWidth.Value);
                        delta = Math.Min(TimelineOffsetX.Value + delta, scrollMaxOffsetX) - TimelineOffsetX.Value;
                        scrollHorizontal(TimelineOffsetX.Value + delta);
                        scrollOffsetX += delta;
                    }
                    arg.Handled = true;
                })
                .AddTo(disposer);

                DragCompleteCommand.Subscribe(arg =>
                {
                    if (!isDragging)
                        return;

                    // The final delta runs before the flag is cleared, because the delta handler
                    // ignores calls when not dragging.
                    DragDeltaCommand.Execute(arg);

                    isDragging = false;

                    arg.Handled = true;
                })
                .AddTo(disposer);
            }

            ScrollCommand.Subscribe(arg =>
            {
                // Ctrl with the wheel zooms around an anchor; without Ctrl it scrolls.
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                {
                    // Chooses a view pixel o and a frame f that should stay at o after zooming.
                    // The playhead is preferred if visible, then the mouse if inside the ruler,
                    // else the view centre.
                    double cursorBeforeOffset = timeline.CurrentFrame * YMMSettings.Default.TimelineZoom / 100;
                    //表示している範囲にある場合は、カーソル位置を変えないように
                    double o;
                    int f;
                    if (TimelineOffsetX.Value <= cursorBeforeOffset && cursorBeforeOffset <= TimelineOffsetX.Value + ActualWidth.Value)
                    {
                        o = cursorBeforeOffset - TimelineOffsetX.Value;
                        f = timeline.CurrentFrame;
                    }
                    //カーソルを現在のマウス位置に
                    else if (0 <= CursorPosition.Value.X && CursorPosition.Value.X <= ActualWidth.Value)
                    {
                        o = CursorPosition.Value.X;
                        f = (int)((TimelineOffsetX.Value + CursorPosition.Value.X) / YMMSettings.Default.TimelineZoom * 100);
                    }
                    //表示している範囲の真ん中に
                    else
                    {
                        o = ActualWidth.Value / 2;
                        f = (int)((TimelineOffsetX.Value + o) / YMMSettings.Default.TimelineZoom * 100);
                    }
                    // Wheel down zooms out by 7/8, with a floor of 0.01; wheel up zooms in by 9/8
                    // with no upper limit. From 100 these give 87.5 or 112.5.
                    if (arg.Delta < 0)
                    {
                        if ((YMMSettings.Default.TimelineZoom * 7 / 8) < 0.01)
                            YMMSettings.Default.TimelineZoom = 0.01;
                        else
                            YMMSettings.Default.TimelineZoom *= 7.0 / 8;
                    }
                    else
                    {
                        YMMSettings.Default.TimelineZoom *= 9.0 / 8;
                    }

                    // Puts frame f back at pixel o. Max is applied last, so a timeline shorter
                    // than the view scrolls to 0. For f 1000, o 300 and zoom 112.5, the offset is
                    // 1125 - 300 = 825.
                    scrollHorizontal(Math.Max(0, Math.Min(f * YMMSettings.Default.TimelineZoom / 100 - o, timeline.Length * YMMSettings.Default.TimelineZoom / 100 - ActualWidth.Value)));
                }
                else
                {
                    // Delta is subtracted, so a positive wheel delta scrolls left; the maximum
                    // clamp comes before the 0 clamp.
                    double horizontalOffset = TimelineOffsetX.Value - arg.Delta;
                    horizontalOffset = Math.Min(horizontalOffset, timeline.Length * YMMSettings.Default.TimelineZoom / 100 - ActualWidth.Value);
                    horizontalOffset = Math.Max(horizontalOffset, 0); //オーバーフローする可能性
                    scrollHorizontal(horizontalOffset);
                }
            })
            .AddTo(disposer);

            // Mouse x to frame, truncated toward zero. x 50, offset 100 and zoom 200 give frame
            // 75.
            CursorFrame = CursorPosition.CombineLatest(TimelineOffsetX, YMMSettings.Default.ObserveProperty(x => x.TimelineZoom), (x, offset, zoom) => (int)((x.X + offset) * 100 / zoom)).ToReadOnlyReactivePropertySlim().AddTo(disposer);
            IsPlaying = isPlaying;
            // WithLatestFrom emits only when playFromX changes, not when the offset alone changes.
            PlayFromX = playFromX.WithLatestFrom(TimelineOffsetX, (o, offsetX) => o - offsetX).ToReadOnlyReactivePropertySlim().AddTo(disposer);
        }

        /// <summary>
        /// Candidate tick spans in frames. The first loop yields spans whose tenfold divides fps,
        /// for example 1, 2, 3 and 6 at 60 fps. The second treats keys as tenths of a second and
        /// yields k * fps / 10 when that is whole, so k 10 at 24 fps gives 24. Duplicates can occur
        /// and are harmless.
        /// </summary>
        private static IEnumerable<int> GetTypicalLineSpans(int fps)
        {
            //10秒単位で設定できるように
            for (int frame = 1; frame < 120; frame++)
            {
                if (fps % (frame * 10) == 0)
                {
                    yield return frame;
                }
            }
            int[] keys = [1, 2, 5, 10, 15, 20, 30, 60, 120, 300, 600, 900, 1200, 1800, 3600, 7200, 14400, 21600, 43200, 86400];
            for (int i = 0; i < keys.Length; i++)
            {
                int k = keys[i];
                if ((k * fps) % 10 == 0)
                {
                    yield return (k * fps) / 10;
                }
            }
        }

        /// <summary>
        /// 表示していない部分にあるアイテムはスキップして、最後に処理したitemの終わり(なければ表示範囲の開始)から、表示している範囲の終わりまで
        /// </summary>
        private static IEnumerable<(int frame, int length)> GetSpaces(ImmutableList<IItem> items, int frameFrom, int frameTo, int timelineLength)
        {
            // Keeps items that end after the view start and begin at or before the view end,
            // ordered by start frame.
            var visibleItems = items.Where(x => x.Frame + x.Length > frameFrom && frameTo >= x.Frame).OrderBy(x => x.Frame).ToImmutableList();
            // Starts at the end of the last item, by start order, that covers the view start; if
            // there is none, it starts at the view start.
            int from = visibleItems
                .Where(item => item.Frame <= frameFrom && frameFrom <= item.Frame + item.Length)
                .Select(item => item.Frame + item.Length)
                .DefaultIfEmpty(frameFrom).Last();
            // An item covering the whole view leaves no gaps.
            if (frameTo < from)
            {
                yield break;
            }
            foreach (var x in visibleItems)
            {
                if (from < x.Frame)
                {
                    yield return (from, x.Frame - from);
                }
                // from only moves forward, so overlapping items merge. Items [0,100), [50,80) and
                // [200,300) over view 0 to 500 give a gap at 100 of length 100, then from becomes
                // 300.
                from = Math.Max(from, x.Frame + x.Length);
            }
            // The trailing gap up to the view end is emitted only when the view end lies before
            // the timeline length.
            if (frameTo < timelineLength && from <= frameTo)
            {
                yield return (from, frameTo - from);
            }
        }
        public void Dispose()
        {
            disposer.Dispose();
        }
    }
}
