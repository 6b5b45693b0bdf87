/*
 * Maps item time to content time under an animatable playback rate in percent, where 100 is normal
 * speed and negative values consume content backward. The rate is sampled once per frame boundary
 * into a cached Table holding cumulative consumed ticks. The table is rebuilt lazily after the
 * animation raises a property-change or undo/redo event, or when the item length or fps changes,
 * with a lock guarding the cache. Within a frame the rate is linear (or held constant for step
 * animation), so consumed content is a quadratic in time. The query methods evaluate that
 * quadratic, find its extremes, and solve it for crossings of source positions or content bounds.
 * Dispose detaches the event handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project.Items
{
    /// <summary>
    /// Subscribes to the rate animation in its constructor; Dispose must be called to detach those
    /// handlers again.
    /// </summary>
    internal sealed class PlaybackRateMap : IDisposable
    {
        private readonly Animation rate;
        /// <summary>
        /// Guards table and isDirty, so a rebuild and a cache check never interleave.
        /// </summary>
        private readonly object gate = new();

        private Table? table;
        /// <summary>
        /// Starts true so the first GetTable call always builds a table.
        /// </summary>
        private bool isDirty = true;
        private bool isDisposed;

        public PlaybackRateMap(Animation rate)
        {
            this.rate = rate;
            // These handlers keep this map reachable from the animation until Dispose removes
            // them.
            rate.PropertyChanged += OnRateChanged;
            rate.UndoRedoCommandCreated += OnRateUndoRedoCommandCreated;
        }

        /// <summary>
        /// The constant path applies only when the animation type is AnimationType.なし; in that case
        /// FirstRate, the first key value, holds for the whole item.
        /// </summary>
        public bool IsConstant => rate.AnimationType == AnimationType.なし;
        public double FirstRate => rate.Values[0].Value;

        private void OnRateChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => Invalidate();

        private void OnRateUndoRedoCommandCreated(object? sender, UndoRedoEventArgs e) => Invalidate();

        /// <summary>
        /// Only sets the flag; the actual rebuild waits for the next GetTable call.
        /// </summary>
        private void Invalidate()
        {
            lock (gate) isDirty = true;
        }

        /// <summary>
        /// Returns the content ticks consumed since item start. On the constant path the rate is
        /// applied directly with truncation, e.g. 2 s at 150% gives 3 s. Otherwise the table value
        /// is rounded half away from zero.
        /// </summary>
        public TimeSpan GetConsumedContent(TimeSpan time, int itemLength, int fps)
        {
            if (IsConstant || fps <= 0)
            {
                return TimeSpan.FromTicks((long)(time.Ticks * FirstRate / 100d));
            }
            var t = GetTable(itemLength, fps);
            return TimeSpan.FromTicks((long)Math.Round(t.GetConsumedTicks(time.Ticks), MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Holds the lowest and highest consumed offsets relative to the start point; the derived
        /// durations split this into the parts behind and ahead of the start. For example, Minimum
        /// -2 s and Maximum 5 s give backward 2 s, forward 5 s and window 7 s.
        /// </summary>
        internal readonly record struct ConsumedContentRange(TimeSpan Minimum, TimeSpan Maximum)
        {
            /// <summary>
            /// Negating long.MinValue would overflow, so that case maps to long.MaxValue.
            /// </summary>
            public TimeSpan BackwardDuration => Minimum.Ticks < 0 ? TimeSpan.FromTicks(Minimum.Ticks == long.MinValue ? long.MaxValue : -Minimum.Ticks) : TimeSpan.Zero;
            public TimeSpan ForwardDuration => Maximum > TimeSpan.Zero ? Maximum : TimeSpan.Zero;
            public TimeSpan WindowDuration
            {
                get
                {
                    var b = BackwardDuration.Ticks;
                    var f = ForwardDuration.Ticks;
                    // Saturates at TimeSpan.MaxValue instead of overflowing when b + f exceeds
                    // long.MaxValue.
                    return long.MaxValue - b < f ? TimeSpan.MaxValue : TimeSpan.FromTicks(b + f);
                }
            }
        }

        /// <summary>
        /// Scans every frame boundary for the lowest and highest consumed value. It also checks
        /// interior turning points, because a peak can fall between boundaries. Both bounds start
        /// at 0, so the start point is always inside the range.
        /// </summary>
        public ConsumedContentRange GetConsumedContentRange(int itemLength, int fps)
        {
            var table = GetTable(itemLength, fps);
            double minimum = 0d;
            double maximum = 0d;

            for (int frame = 0; frame < table.Length; frame++)
            {
                minimum = Math.Min(minimum, table.CumulativeTicks[frame]);
                maximum = Math.Max(maximum, table.CumulativeTicks[frame]);

                double rate0 = table.Rates[frame];
                double rate1 = table.GetSegmentEndRate(frame);
                // A sign change inside the frame means consumed content turns around there. The
                // rate reaches zero at tau = -rate0/slope. At 30 fps with rate0 = 100 and rate1 =
                // -100, tau is about 166667 ticks and the extreme is about 83333 ticks above the
                // frame start, while the frame's end value equals its start.
                if (rate0 * rate1 < 0d)
                {
                    double slope = (rate1 - rate0) / table.FrameDurationTicks;
                    double tau = -rate0 / slope;
                    double extremeValue = table.CumulativeTicks[frame] + (rate0 + (slope * tau) / 2d) / 100d * tau;
                    minimum = Math.Min(minimum, extremeValue);
                    maximum = Math.Max(maximum, extremeValue);
                }
            }

            // The loop only covers frame starts, so the final boundary at index Length is added
            // here.
            minimum = Math.Min(minimum, table.CumulativeTicks[table.Length]);
            maximum = Math.Max(maximum, table.CumulativeTicks[table.Length]);
            // Flooring the minimum and ceiling the maximum widens the range so it never cuts off a
            // fractional tick.
            return new ConsumedContentRange(ToTimeSpanFloor(minimum), ToTimeSpanCeiling(maximum));
        }

        private static TimeSpan ToTimeSpanFloor(double ticks)
        {
            // NaN becomes zero, and out-of-range values saturate to the TimeSpan limits.
            if (double.IsNaN(ticks)) return TimeSpan.Zero;
            if (ticks <= TimeSpan.MinValue.Ticks) return TimeSpan.MinValue;
            if (ticks >= TimeSpan.MaxValue.Ticks) return TimeSpan.MaxValue;
            return TimeSpan.FromTicks((long)Math.Floor(ticks));
        }

        private static TimeSpan ToTimeSpanCeiling(double ticks)
        {
            if (double.IsNaN(ticks)) return TimeSpan.Zero;
            if (ticks <= TimeSpan.MinValue.Ticks) return TimeSpan.MinValue;
            if (ticks >= TimeSpan.MaxValue.Ticks) return TimeSpan.MaxValue;
            return TimeSpan.FromTicks((long)Math.Ceiling(ticks));
        }

        public TimeSpan GetSourceTime(TimeSpan time, int itemLength, int fps, TimeSpan contentOffset, TimeSpan contentLength)
            => GetSourceTime(time, itemLength, fps, contentOffset, contentLength, out _);

        /// <summary>
        /// The constant path matches 100% and 0% exactly before scaling. For a negative rate it
        /// counts back from the content end: rate -50, time 4 s, length 10 s and offset 1 s give 10
        /// - 2 - 1 = 7 s, with startsFromContentEnd set.
        /// </summary>
        public TimeSpan GetSourceTime(TimeSpan time, int itemLength, int fps, TimeSpan contentOffset, TimeSpan contentLength, out bool startsFromContentEnd)
        {
            if (IsConstant || fps <= 0)
            {
                double first = FirstRate;
                if (first == 100d)
                {
                    startsFromContentEnd = false;
                    return time + contentOffset;
                }
                if (first == 0d)
                {
                    startsFromContentEnd = false;
                    return contentOffset;
                }
                if (first > 0d)
                {
                    startsFromContentEnd = false;
                    return TimeSpan.FromTicks((long)(time.Ticks * first / 100d)) + contentOffset;
                }
                startsFromContentEnd = true;
                return contentLength + TimeSpan.FromTicks((long)(time.Ticks * first / 100d)) - contentOffset;
            }

            var t = GetTable(itemLength, fps);
            // The direction is decided only by the rate at frame 0; later sign changes do not move
            // the anchor.
            bool forward = t.Rates[0] >= 0d;
            startsFromContentEnd = !forward;
            return (forward ? contentOffset : contentLength - contentOffset) +
                TimeSpan.FromTicks((long)Math.Round(t.GetConsumedTicks(time.Ticks), MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Scans frames in order and returns the first root found, so the result is the earliest
        /// item time at which the content position equals sourceTime. Returns null when the item
        /// never reaches it.
        /// </summary>
        public TimeSpan? FindFirstTimeForSourceTime(TimeSpan sourceTime, int itemLength, int fps, TimeSpan contentOffset, TimeSpan contentLength)
        {
            var table = GetTable(itemLength, fps);
            double rate0 = table.Rates[0];
            double start = rate0 >= 0d ? contentOffset.Ticks : contentLength.Ticks - contentOffset.Ticks;
            double target = sourceTime.Ticks;

            // Iteratively accumulated consumed content can differ from this closed-form solution by a few ticks.
            // Keep the closed-form search for the general crossing, and handle the start as a rounding epsilon.
            if (Math.Abs(start - target) < 0.5) return TimeSpan.Zero;

            // Each root is an offset from the frame start, so it is converted to item ticks by
            // adding frame × frame duration.
            for (int frame = 0; frame < table.Length; frame++)
            {
                foreach (double tauTicks in EnumerateCrossingTaus(table, frame, start, target))
                {
                    return TimeSpan.FromTicks(
                        (long)Math.Round(frame * table.FrameDurationTicks + tauTicks, MidpointRounding.AwayFromZero));
                }
            }
            return null;
        }

        /// <summary>
        /// Splits the item timeline at its ends and at every crossing of sourceFrom or sourceTo.
        /// Between two neighbouring cuts the position stays on one side of both bounds, so testing
        /// the midpoint classifies the whole piece. Contained pieces that touch are merged into one
        /// yielded range, using a half-open [sourceFrom, sourceTo) test.
        /// </summary>
        public IEnumerable<(TimeSpan From, TimeSpan To)> EnumerateItemTimeRangesForSourceRange(
            TimeSpan sourceFrom,
            TimeSpan sourceTo,
            int itemLength,
            int fps,
            TimeSpan contentOffset,
            TimeSpan contentLength)
        {
            if (sourceTo <= sourceFrom) yield break;

            var table = GetTable(itemLength, fps);
            double rate0 = table.Rates[0];
            double start = rate0 >= 0d ? contentOffset.Ticks : contentLength.Ticks - contentOffset.Ticks;
            double itemEndTicks = table.Length * table.FrameDurationTicks;

            var boundaries = new List<double> { 0d, itemEndTicks };
            for (int frame = 0; frame < table.Length; frame++)
            {
                foreach (double tauTicks in EnumerateCrossingTaus(table, frame, start, sourceFrom.Ticks))
                {
                    boundaries.Add((frame * table.FrameDurationTicks) + tauTicks);
                }
                foreach (double tauTicks in EnumerateCrossingTaus(table, frame, start, sourceTo.Ticks))
                {
                    boundaries.Add((frame * table.FrameDurationTicks) + tauTicks);
                }
            }

            // Roots are clamped to the item and sorted, then deduplicated by their rounded tick.
            // Equal roots reported by two neighbouring frames therefore collapse into one cut, and
            // the smallest one is kept.
            var ordered = boundaries
                .Select(x => Math.Clamp(x, 0d, itemEndTicks))
                .OrderBy(x => x)
                .DistinctBy(x => (long)Math.Round(x, MidpointRounding.AwayFromZero))
                .ToArray();

            double? rangeStart = null;
            for (int i = 0; i + 1 < ordered.Length; i++)
            {
                double from = ordered[i];
                double to = ordered[i + 1];
                if (to <= from) continue;

                // The midpoint is truncated to whole ticks before it is evaluated.
                double mid = start + table.GetConsumedTicks((long)((from + to) / 2d));
                bool contains = sourceFrom.Ticks <= mid && mid < sourceTo.Ticks;
                if (contains)
                {
                    rangeStart ??= from;
                }
                else if (rangeStart is { } from2)
                {
                    // The first piece that falls outside closes the open run at that piece's
                    // start.
                    yield return (ToTimeSpanRounded(from2), ToTimeSpanRounded(from));
                    rangeStart = null;
                }
            }
            // A run still open after the last piece extends to the item end.
            if (rangeStart is { } r) yield return (ToTimeSpanRounded(r), ToTimeSpanRounded(itemEndTicks));
        }

        /// <summary>
        /// Within a frame, the position is c + r·τ + b·τ², where r is the start rate per tick and b
        /// is half the per-tick slope divided by 100. Returns the τ values in [0, frame duration]
        /// at which this equals the boundary.
        /// </summary>
        private static IEnumerable<double> EnumerateCrossingTaus(Table table, int frame, double start, double boundary)
        {
            double frameDuration = table.FrameDurationTicks;
            double c = start + table.CumulativeTicks[frame];
            double a = table.Rates[frame];
            double b = (table.GetSegmentEndRate(frame) - a) / frameDuration / 200d;
            double r = a / 100d;
            double constantTerm = c - boundary;

            // A vanishing quadratic term is treated as linear, and a flat segment yields no root.
            if (Math.Abs(b) < 1e-18)
            {
                if (r == 0d) yield break;
                double tau = -constantTerm / r;
                if (0d <= tau && tau <= frameDuration) yield return tau;
                yield break;
            }

            double discriminant = r * r - 4d * b * constantTerm;
            if (discriminant < 0d) yield break;

            double sqrt = Math.Sqrt(discriminant);
            double tau1 = (-r - sqrt) / (2d * b);
            double tau2 = (-r + sqrt) / (2d * b);
            if (tau2 < tau1) (tau1, tau2) = (tau2, tau1);

            // The bounds are inclusive, so one crossing can be reported by two adjacent frames. A
            // second root within half a tick of the first is treated as the same tangent root.
            if (0d <= tau1 && tau1 <= frameDuration) yield return tau1;
            if (0d <= tau2 && tau2 <= frameDuration && Math.Abs(tau2 - tau1) >= 0.5) yield return tau2;
        }

        /// <summary>
        /// Yields the item times at which the content position passes a whole multiple of the
        /// content length. It interpolates in a straight line between frame-boundary values. For
        /// example, with length 10 s and a frame going from 8 s to 13 s, k = 1, the boundary is 10
        /// s, and the ratio 0.4 places the crossing 40% into that frame.
        /// </summary>
        public IEnumerable<TimeSpan> EnumerateContentBoundaryCrossings(int itemLength, int fps, TimeSpan contentOffset, TimeSpan contentLength)
        {
            long contentTicks = contentLength.Ticks;
            if (contentTicks <= 0) yield break;

            var table = GetTable(itemLength, fps);
            double frameDuration = table.FrameDurationTicks;
            double rate0 = table.Rates[0];
            double start = rate0 >= 0d ? contentOffset.Ticks : contentTicks - contentOffset.Ticks;

            double previous = start;
            for (int frame = 1; frame <= table.Length; frame++)
            {
                double current = start + table.CumulativeTicks[frame];
                if (current > previous)
                {
                    // Picks the first multiple strictly above previous and includes current, so a
                    // value sitting exactly on a multiple is reported only once across frames.
                    long k = (long)Math.Floor(previous / contentTicks) + 1;
                    while (k * contentTicks <= current)
                    {
                        yield return InterpolateCrossingTime(frame, previous, current, k * contentTicks, frameDuration);
                        k++;
                    }
                }
                else if (current < previous)
                {
                    // The backward mirror: with previous = 20 s and length 10 s, k = 1, so 10 s is
                    // the first multiple strictly below.
                    long k = (long)Math.Ceiling(previous / contentTicks) - 1;
                    while (current <= k * contentTicks)
                    {
                        yield return InterpolateCrossingTime(frame, previous, current, k * contentTicks, frameDuration);
                        k--;
                    }
                }
                previous = current;
            }
        }

        /// <summary>
        /// Returns the first item time at which the position leaves [0, contentLength];
        /// contentStart, when given, replaces the direction-based start point.
        /// </summary>
        public TimeSpan? FindContentExhaustedTime(int itemLength, int fps, TimeSpan contentOffset, TimeSpan contentLength, TimeSpan? contentStart = null)
        {
            long contentTicks = contentLength.Ticks;
            var table = GetTable(itemLength, fps);
            double frameDuration = table.FrameDurationTicks;
            double rate0 = table.Rates[0];
            double start = contentStart?.Ticks ?? (rate0 >= 0d ? contentOffset.Ticks : contentTicks - contentOffset.Ticks);

            // 明らかに最初の瞬間で消費可能量を超えているケース。以後の計算を省略する
            if (start < 0 || contentTicks < start) return TimeSpan.Zero;

            // 開始点を含めて、フレームを境界から境界までの範囲に分けて経過する時刻を整理する
            double prev = start;
            for (int f = 1; f <= table.Length; f++)
            {
                double end = start + table.CumulativeTicks[f];
                double a = table.Rates[f - 1];
                double b = table.GetSegmentEndRate(f - 1);
                double m = (b - a) / frameDuration;

                // この範囲の中で速度の符号が変わる場合
                if (a * b < 0d)
                {
                    // 速度が0になるまでの時間
                    double turnAround = -a / m;
                    // ↑の時点における消費量
                    double turnAroundValue = prev + (a + m * turnAround / 2) / 100 * turnAround;
                    // 折り返す前に素材の範囲外へ出る場合は、その境界を越える時点を終了位置とする
                    if (turnAroundValue < 0d || contentTicks < turnAroundValue)
                    {
                        // The limit is 0 when the turning value falls below the range and
                        // contentLength when it rises above it.
                        var turnAroundLimit = turnAroundValue < 0 ? 0 : contentTicks;
                        // The root is searched only up to the turning point; if none is found, the
                        // turning point itself is used.
                        var solved = SolveCrossingTau(prev, a, m, turnAroundLimit, turnAround);
                        var t = solved ?? turnAround;
                        return TimeSpan.FromTicks((long)(((f - 1) * frameDuration) + t));
                    }
                }

                // この範囲の終端で素材の範囲外へ出る場合
                if (end < 0d || contentTicks < end)
                {
                    var boundary = end < 0 ? 0 : contentTicks;
                    var solved = SolveCrossingTau(prev, a, m, boundary, frameDuration);
                    // If the quadratic gives no root, a linear ratio between the frame-boundary
                    // values is used instead.
                    var t = solved ?? Math.Clamp((boundary - prev) / (end - prev), 0d, 1d) * frameDuration;
                    // 範囲開始フレーム × フレーム長 + 経過時間
                    return TimeSpan.FromTicks((long)(((f - 1) * frameDuration) + t));
                }

                // The end value becomes the next segment's start, because it is computed from the
                // same cumulative table.
                prev = end;
            }

            // アイテム内では素材を使い切らないので、最終フレームの速度で線形に外挿する
            var final = table.Length * frameDuration;
            return FindContentExhaustedTimeByExtrapolation(table, final, contentTicks, start);
        }

        /// <summary>
        /// Solves the same quadratic as EnumerateCrossingTaus, but prefers the smaller root and
        /// requires it to be strictly positive. A segment that starts exactly on the boundary
        /// therefore does not report its own start.
        /// </summary>
        private static double? SolveCrossingTau(double previous, double rate0, double slopePerTick, double boundary, double tauLimit)
        {
            double a = slopePerTick / 200d;
            double r = rate0 / 100d;
            double constantTerm = previous - boundary;

            double tau0, tau1;
            if (Math.Abs(a) < 1e-18)
            {
                if (r == 0) return null;
                tau0 = tau1 = -constantTerm / r;
            }
            else
            {
                double discriminant = r * r - 4d * a * constantTerm;
                if (discriminant < 0) return null;
                double sqrt = Math.Sqrt(discriminant);
                tau0 = (-r - sqrt) / (2d * a);
                tau1 = (-r + sqrt) / (2d * a);
                if (tau1 < tau0) (tau0, tau1) = (tau1, tau0);
            }

            if (0d < tau0 && tau0 <= tauLimit) return tau0;
            if (0d < tau1 && tau1 <= tauLimit) return tau1;
            return null;
        }

        /// <summary>
        /// A positive final rate extrapolates to the content end, a negative one extrapolates to
        /// zero, and a zero rate returns null. For example, a 10 s item ending at 6 s of 10 s
        /// content with a rate of 200% gives 10 + 4/2 = 12 s.
        /// </summary>
        private static TimeSpan? FindContentExhaustedTimeByExtrapolation(Table table, double itemEndTicks, double contentTicks, double start)
        {
            // 最終フレームの終了境界における1ティックあたりの消費量
            var consumedAtEndOfFrame = table.Rates[table.Length] / 100;
            var value = start + table.CumulativeTicks[table.Length];
            if (0 < consumedAtEndOfFrame)
            {
                return TimeSpan.FromTicks((long)(itemEndTicks + (contentTicks - value) / consumedAtEndOfFrame));
            }
            else if (consumedAtEndOfFrame < 0)
            {
                return TimeSpan.FromTicks((long)(itemEndTicks + (value / -consumedAtEndOfFrame)));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Clamps length and fps to at least 1, then reuses the cache when it is clean and has the
        /// same size. Otherwise it samples the rate at each of the Length + 1 frame boundaries and
        /// integrates them with the trapezoid rule. At 30 fps, rates of 100 and 50 add 0.75 ×
        /// 333333.33 = 250000 ticks for that frame.
        /// </summary>
        public Table GetTable(int itemLength, int fps)
        {
            itemLength = Math.Max(1, itemLength);
            fps = Math.Max(1, fps);
            lock (gate)
            {
                if (!isDirty && table is not null && table.Length == itemLength && table.Fps == fps) return table;

                // For AnimationType.瞬間移動, each frame uses only its start rate, so the integration
                // becomes rectangles.
                bool isStep = rate.AnimationType == AnimationType.瞬間移動;
                double[] rates = new double[itemLength + 1];
                double[] cumulative = new double[itemLength + 1];
                double frameDurationTicks = 10_000_000d / fps;

                for (int i = 0; i <= itemLength; i++)
                {
                    rates[i] = rate.GetValue(i, itemLength, fps);
                }
                for (int i = 0; i < itemLength; i++)
                {
                    double r0 = rates[i];
                    double r1 = isStep ? r0 : rates[i + 1];
                    cumulative[i + 1] = cumulative[i] + (((r0 + r1) / 2d) / 100d * frameDurationTicks);
                }

                // New arrays are allocated on every rebuild, so a Table returned earlier keeps its
                // own data.
                table = new Table
                {
                    Length = itemLength,
                    Fps = fps,
                    Rates = rates,
                    CumulativeTicks = cumulative,
                    IsStep = isStep,
                };
                isDirty = false;
                return table;
            }
        }

        public void Dispose()
        {
            // The flag makes repeated calls harmless, so the handlers are removed only once.
            if (isDisposed) return;
            isDisposed = true;
            rate.PropertyChanged -= OnRateChanged;
            rate.UndoRedoCommandCreated -= OnRateUndoRedoCommandCreated;
        }

        internal static TimeSpan ToTimeSpanRounded(double ticks)
            => TimeSpan.FromTicks((long)Math.Round(ticks, MidpointRounding.AwayFromZero));

        /// <summary>
        /// Here frame is the index of the segment's end boundary, so frame - 1 is the segment
        /// start; the ratio is clamped to [0, 1].
        /// </summary>
        internal static TimeSpan InterpolateCrossingTime(int frame, double previous, double current, double boundary, double frameDuration)
        {
            double ratio = (boundary - previous) / (current - previous);
            return TimeSpan.FromTicks((long)((frame - 1 + Math.Clamp(ratio, 0d, 1d)) * frameDuration));
        }

        /// <summary>
        /// A snapshot whose Rates and CumulativeTicks arrays hold Length + 1 entries, one per frame
        /// boundary; CumulativeTicks[0] is 0.
        /// </summary>
        internal sealed class Table
        {
            public required int Length { get; init; }
            public required int Fps { get; init; }
            public required double[] Rates { get; init; }
            public required double[] CumulativeTicks { get; init; }
            public required bool IsStep { get; init; }

            public double FrameDurationTicks => 10_000_000d / Fps;

            /// <summary>
            /// Math.Min keeps the index within the array, so the last boundary pairs with itself.
            /// </summary>
            public double GetSegmentEndRate(int from)
            {
                // ステップ補間ではフレーム内の速度が一定なので、区間の終端も開始時の速度を使う
                return IsStep ? Rates[Math.Min(from, Length)] : Rates[Math.Min(from + 1, Length)];
            }

            /// <summary>
            /// The frame index is clamped to [0, Length], so times past the end extrapolate
            /// linearly from the final rate. At 30 fps, 500000 ticks falls in frame 1 at an offset
            /// of 166667 ticks; with 100% at both of its ends, 166667 ticks are added.
            /// </summary>
            public double GetConsumedTicks(long timeTicks)
            {
                double frameDuration = FrameDurationTicks;
                int frame = Math.Clamp((int)Math.Floor(timeTicks / frameDuration), 0, Length);
                double offset = timeTicks - frame * frameDuration;
                double rate0 = Rates[frame];
                double rate1 = GetSegmentEndRate(frame);
                double slopePerTick = (rate1 - rate0) / frameDuration;
                return CumulativeTicks[frame] + ((rate0 + slopePerTick * offset / 2d) / 100d * offset);
            }

            /// <summary>
            /// Interpolates the percent rate linearly inside the frame, using the same clamping as
            /// GetConsumedTicks.
            /// </summary>
            public double GetRate(long timeTicks)
            {
                double frameDuration = FrameDurationTicks;
                int frame = Math.Clamp((int)Math.Floor(timeTicks / frameDuration), 0, Length);
                double offset = timeTicks - frame * frameDuration;
                double rate0 = Rates[frame];
                double rate1 = GetSegmentEndRate(frame);
                return rate0 + (rate1 - rate0) * offset / frameDuration;
            }
        }
    }
}
