/*
 * Resamples interleaved stereo input along a time-varying rate curve. For each output frame, the
 * curve's consumed time picks a fractional source frame, and two neighbouring frames are blended
 * linearly. Source frames come from a sliding window of WindowFrames frames that reuses overlap
 * and skips forward where it can, and seeks the input only when it must. Unless looped, output
 * ends where the curve runs out of content. That position is cached per table and input duration.
 */
using System;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class VariablePlaybackRateEffect : EffectBase
    {
        private PlaybackRateMap map;
        private int itemLength;
        private int fps;
        private TimeSpan contentOffset;
        private bool isLooped;
        private readonly Func<TimeSpan?>? contentStartProvider;
        /// <summary>
        /// The window holds this many stereo frames, so the buffer is twice as many floats.
        /// </summary>
        private const int WindowFrames = 16384;
        /// <summary>
        /// Frames kept on the far side of a refill, so the neighbour frame used in interpolation
        /// stays inside the window.
        /// </summary>
        private const int InterpolationMarginFrames = 64;
        private readonly float[] window = new float[WindowFrames * 2];
        private long windowStartFrame;
        private int windowFrameCount;
        private int windowRefillCount;
        private PlaybackRateMap.Table? cachedTable;
        private long cachedInputDuration = long.MinValue;
        private long cachedExhaustedPosition;

        public VariablePlaybackRateEffect(
            PlaybackRateMap map,
            int itemLength,
            int fps,
            TimeSpan contentOffset,
            bool isLooped,
            Func<TimeSpan?>? contentStartProvider = null)
        {
            this.map = map;
            this.itemLength = itemLength;
            this.fps = fps;
            this.contentOffset = contentOffset;
            this.isLooped = isLooped;
            this.contentStartProvider = contentStartProvider;
        }

        public override int Hz => Input.Hz;
        internal int WindowRefillCount => windowRefillCount;

        /// <summary>
        /// A looped effect never ends. Otherwise it stops where the map reports the content is used
        /// up.
        /// </summary>
        public override long Duration => isLooped ? long.MaxValue : GetExhaustedPosition();

        private long GetExhaustedPosition()
        {
            var table = map.GetTable(itemLength, fps);
            var inputDuration = Input.Duration;
            // The cache key is the table instance and input duration. A new table from the map or
            // a new input length triggers a recompute.
            if (ReferenceEquals(table, cachedTable) && inputDuration == cachedInputDuration)
                return cachedExhaustedPosition;

            var contentDuration = PositionToTime(inputDuration);
            var exhaustedTime = map.FindContentExhaustedTime(itemLength, fps, contentOffset, contentDuration, contentStartProvider?.Invoke());
            cachedTable = table;
            cachedInputDuration = inputDuration;
            // No exhaustion time means the output never ends. A negative time is clamped to 0.
            cachedExhaustedPosition = exhaustedTime is null ? long.MaxValue : TimeToPosition(Math.Max(0, exhaustedTime.Value.Ticks));
            return cachedExhaustedPosition;
        }

        private long GetStartTicks(PlaybackRateMap.Table table, long contentDurationTicks)
        {
            var overrideStartTime = contentStartProvider?.Invoke();
            if (overrideStartTime is TimeSpan expressionStartTime)
                return expressionStartTime.Ticks;
            // A provided start wins. Otherwise a forward curve starts at contentOffset, and a
            // backward curve starts that far before the content end.
            return table.Rates[0] >= 0 ? contentOffset.Ticks : contentDurationTicks - contentOffset.Ticks;
        }

        protected override void seek(long position)
        {
            // Only the window is invalidated. The next TryGetFrame refills, and the output
            // position alone decides which source frame is used.
            windowFrameCount = 0;
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            var input = Input;
            var table = map.GetTable(itemLength, fps);
            // Rounded down to an even sample count so whole stereo frames are used. For example, 9
            // samples become 8, which is 4 frames.
            var inputDurationTicks = input.Duration - input.Duration % 2;
            var contentDurationFrames = inputDurationTicks / 2;
            if (contentDurationFrames <= 0)
                return 0;

            var contentDurationTicks = PositionToTime(inputDurationTicks).Ticks;
            var startTicks = GetStartTicks(table, contentDurationTicks);
            var exhaustedPosition = isLooped ? long.MaxValue : GetExhaustedPosition();
            // Source frames per tick. At 48000 Hz, one second of consumed ticks (10,000,000) maps
            // to frame 48000.
            var ticksPerSample = Hz / (double)TimeSpan.TicksPerSecond;
            var written = 0;

            // Steps one stereo frame at a time. An odd count leaves the last slot unwritten, so
            // count 5 returns 4.
            for (; written < count - 1; written += 2)
            {
                var outputPosition = Position + written;
                if (outputPosition >= exhaustedPosition)
                    break;

                var outputTick = PositionToTime(outputPosition).Ticks;
                var consumedTicks = startTicks + table.GetConsumedTicks(outputTick);
                var sourceFrame = consumedTicks * ticksPerSample;

                if (isLooped)
                {
                    // When looping, the source frame wraps into [0, contentDurationFrames),
                    // including negative positions from a backward curve.
                    sourceFrame %= contentDurationFrames;
                    if (sourceFrame < 0)
                        sourceFrame += contentDurationFrames;
                }
                else if (sourceFrame < 0 || contentDurationFrames <= sourceFrame)
                {
                    destBuffer[offset + written] = 0;
                    destBuffer[offset + written + 1] = 0;
                    continue;
                }

                var baseFrame = (long)Math.Floor(sourceFrame);
                if (baseFrame >= contentDurationFrames)
                    baseFrame = contentDurationFrames - 1;

                var fraction = (float)(sourceFrame - baseFrame);
                var nextFrame = baseFrame + 1;
                // At the last frame there is no neighbour, so the frame is used unblended.
                if (nextFrame >= contentDurationFrames)
                {
                    nextFrame = baseFrame;
                    fraction = 0;
                }

                if (!TryGetFrame(baseFrame, out var left0, out var right0)
                    || !TryGetFrame(nextFrame, out var left1, out var right1))
                {
                    destBuffer[offset + written] = 0;
                    destBuffer[offset + written + 1] = 0;
                    continue;
                }

                destBuffer[offset + written] = left0 + (left1 - left0) * fraction;
                destBuffer[offset + written + 1] = right0 + (right1 - right0) * fraction;
            }

            return written;
        }

        private bool TryGetFrame(long frame, out float left, out float right)
        {
            if (frame < windowStartFrame || windowStartFrame + windowFrameCount <= frame)
            {
                // A backward jump puts the frame near the window end with 64 frames after it, so
                // frame 20000 gives start 3680. A forward jump keeps 64 frames before it, so frame
                // 100000 gives 99936.
                var newStart = frame < windowStartFrame
                    ? Math.Max(0, frame + InterpolationMarginFrames - WindowFrames)
                    : Math.Max(0, frame - InterpolationMarginFrames);
                windowRefillCount++;

                // -1 means the input must be seeked to the new start. Any other value is the count
                // of floats already in place.
                var loaded = PrepareForwardRefill(frame, newStart);
                if (loaded < 0)
                {
                    Input.Seek(newStart * 2);
                    loaded = 0;
                }

                // Fills the rest of the window. A short input leaves windowFrameCount smaller than
                // WindowFrames.
                while (loaded < window.Length)
                {
                    var read = Input.Read(window, loaded, window.Length - loaded);
                    if (read <= 0)
                        break;
                    loaded += read;
                }
                windowStartFrame = newStart;
                windowFrameCount = loaded / 2;
            }

            var local = frame - windowStartFrame;
            // Still outside after a refill means the input had no data there, so the caller writes
            // silence.
            if (local < 0 || windowFrameCount <= local)
            {
                left = 0;
                right = 0;
                return false;
            }

            left = window[local * 2];
            right = window[local * 2 + 1];
            return true;
        }

        /// <summary>
        /// Avoids seeking when the input is already positioned at or before the new start. Backward
        /// moves and an empty window return -1.
        /// </summary>
        private int PrepareForwardRefill(long frame, long newStart)
        {
            if (windowFrameCount == 0 || frame < windowStartFrame)
                return -1;

            var inputFrame = Input.Position / Channel;
            var oldEnd = windowStartFrame + windowFrameCount;
            if (newStart < windowStartFrame)
                return -1;

            // The input sits right at the old window end and the windows overlap, so the
            // overlapping tail is moved to the front and reading continues from there.
            if (windowFrameCount > 0 && inputFrame == oldEnd && newStart < oldEnd)
            {
                var keptFrames = (int)(oldEnd - newStart);
                Array.Copy(window, (newStart - windowStartFrame) * 2, window, 0, keptFrames * 2);
                return keptFrames * 2;
            }

            // The input lags behind the new start, so the gap is read into the window as scratch
            // and discarded.
            if (inputFrame <= newStart)
            {
                var remaining = (newStart - inputFrame) * 2;
                while (remaining > 0)
                {
                    var read = Input.Read(window, 0, (int)Math.Min(window.Length, remaining));
                    if (read <= 0)
                        break;
                    remaining -= read;
                }
                return 0;
            }

            return -1;
        }
    }
}
