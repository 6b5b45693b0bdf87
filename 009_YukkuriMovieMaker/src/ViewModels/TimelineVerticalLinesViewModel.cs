/*
 * Positions vertical guide lines, in pixels, over the visible part of the timeline. The
 * constructor merges the line settings, the zoom setting, the scroll offset and the viewport into
 * one stream. A second subscription follows the current line-shape object, so changes inside that
 * object also redraw. Both paths end in UpdateLines, which thins the frames the shape yields and
 * updates the items in Lines in place.
 */
using Reactive.Bindings.Extensions;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    public class TimelineVerticalLinesViewModel : Bindable, IDisposable
    {
        private bool isEnabled = false;
        public bool IsEnabled
        {
            get => isEnabled;
            set => Set(ref isEnabled, value);
        }

        private readonly CompositeDisposable disposer = [];
        public ObservableCollection<TimelineVerticalLineViewModel> Lines { get; } = [];
        /// <summary>
        /// The shape whose PropertyChanged handler is attached, kept so the handler can be detached
        /// when the shape is replaced or on disposal.
        /// </summary>
        private IVerticalLine? verticalLine = null;
        private readonly Timeline timeline;
        private readonly Reactive.Bindings.IReadOnlyReactiveProperty<double> offsetX;
        private readonly Reactive.Bindings.IReadOnlyReactiveProperty<Rect> viewport;

        public TimelineVerticalLinesViewModel(Timeline timeline, Reactive.Bindings.IReadOnlyReactiveProperty<double> offsetX, Reactive.Bindings.IReadOnlyReactiveProperty<Rect> viewport)
        {
            this.timeline = timeline;
            this.offsetX = offsetX;
            this.viewport = viewport;

            //描画に必要なプロパティのすべてに反応する
            Observable.CombineLatest(
                timeline.VerticalLine.ObserveProperty(x => x.StartFrame, true),
                timeline.VerticalLine.ObserveProperty(x => x.IsEnabled, true),
                timeline.VerticalLine.ObserveProperty(x => x.Group, true),
                timeline.VerticalLine.ObserveProperty(x => x.Line, true),
                YMMSettings.Default.ObserveProperty(x => x.TimelineZoom, true),
                offsetX,
                viewport,
                (startFrame, isEnabled, group, line, zoom, a, b) => (startFrame, isEnabled, group, line, zoom, a, b))
                .Subscribe(pair =>
                {
                    (int startFrame, bool isEnabled, int group, IVerticalLine line, double zoom, double x, Rect rect) = pair;
                    UpdateLines(timeline, startFrame, isEnabled, group, zoom, x, rect);
                })
                .AddTo(disposer);

            //線の形状や個数が変化するプロパティに反応する
            timeline.VerticalLine.ObserveProperty(x => x.Line, true).Subscribe((x) =>
            {
                // Detach from the previous shape first, otherwise a replaced shape would keep
                // triggering redraws.
                if (verticalLine is not null)
                {
                    verticalLine.PropertyChanged -= VerticalLine_PropertyChanged;
                }
                verticalLine = x;
                if (verticalLine is not null)
                {
                    verticalLine.PropertyChanged += VerticalLine_PropertyChanged;
                }
            }).AddTo(disposer);
        }

        /// <summary>
        /// Reads current values directly, since the combined stream does not fire when only a
        /// property inside the shape changes.
        /// </summary>
        private void VerticalLine_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            UpdateLines(timeline, timeline.VerticalLine.StartFrame, timeline.VerticalLine.IsEnabled, timeline.VerticalLine.Group, YMMSettings.Default.TimelineZoom, offsetX.Value, viewport.Value);
        }

        private void UpdateLines(Timeline timeline, int startFrame, bool isEnabled, int group, double zoom, double offsetX, Rect viewport)
        {
            IsEnabled = isEnabled;
            if (!isEnabled)
            {
                while (Lines.Any())
                {
                    Lines.RemoveAt(0);
                }
                return;
            }
            // Pixels are frame × zoom / 100, so offsetX / zoom * 100 is the frame at the left
            // edge; with zoom 200 and offsetX 500 that is frame 250.
            var framesInTimeline = timeline.VerticalLine.Line.GetLineFrames(timeline.VideoInfo, startFrame, (int)(offsetX / zoom * 100));
            // Frame 0 is dropped, and enumeration stops at the first frame past the right edge of
            // the viewport.
            var lineFrames = framesInTimeline.Where(x => x.lineFrame != 0)
            .TakeWhile(x => x.lineFrame <= (offsetX + viewport.Width) / zoom * 100);
            int step;
            if(lineFrames.Take(2) is var arr && arr.Count() == 2)
            {
                // Pixel gap between the first two visible lines.
                var second = (arr.Last().lineFrame - arr.First().lineFrame) * zoom / 100;
                // When lines are under 10 pixels apart and the group is 0 or 1, there is no
                // grouping to thin by, so no lines are shown.
                if(second < 10 && group is (0 or 1))
                {
                    lineFrames = [];
                }
                else
                {
                    // Keeps only indexes that are multiples of group^step, so gaps reach at least
                    // 10 pixels. With group 4 and 3-pixel gaps, ceil(log4(3.33)) = 1, which keeps
                    // every 4th line, 12 pixels apart. With 0.5-pixel gaps, ceil(log4(20)) = 3,
                    // which keeps every 64th line.
                    step = (int)Math.Ceiling(Math.Log(10 / second, group));
                    if(step > 0)
                    {
                        lineFrames = lineFrames.Where(x => x.index % Math.Pow(group, step) == 0);
                    }
                }
            }

            // Lines is trimmed from the end or grown to match the count, so existing items are
            // reused rather than replaced.
            for (; Lines.Count > lineFrames.Count();)
            {
                Lines.RemoveAt(Lines.Count - 1);
            }

            for (; Lines.Count < lineFrames.Count();)
            {
                Lines.Add(new());
            }

            {
                var i = 0;
                foreach (var pair in lineFrames)
                {
                    // A line spans the viewport height. It is a sub line when a group is set and
                    // its index is not a multiple of that group.
                    Lines[i].Left = pair.lineFrame * zoom / 100;
                    Lines[i].Top = viewport.Top;
                    Lines[i].Height = viewport.Height;
                    Lines[i].IsSubLine = group != 0 && pair.index % group != 0;
                    i++;
                }
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Subscriptions end before the handler is detached, so no new shape can be
                    // attached afterwards.
                    disposer.Dispose();
                    if (verticalLine is not null)
                    {
                        verticalLine.PropertyChanged -= VerticalLine_PropertyChanged;
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
