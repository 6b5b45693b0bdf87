/*
 * Corrects the pitch change caused by variable playback rate, using SoundTouch SOLA. Source is
 * read in blocks of about 1/50 s. Each block's pitch is set from the rate at its center, then fed
 * to the processor, and output is drained until the request is met or the input ends. seek sizes
 * the block buffer and resets the processor, so it has to run before reading.
 */
using SoundTouch;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class VariableSolaPitchCorrectionEffect : SolaEffectBase
    {
        private readonly PlaybackRateMap map;
        private readonly int itemLength;
        private readonly int fps;
        private readonly SoundTouchProcessor processor = new();

        private float[] inputBuffer = [];
        private bool isEndOfStream;
        private long inputPosition;

        private const double MinimumAbsoluteRate = 0.001;
        private const double MaximumPitch = 4;
        private const int ProcessingBlocksPerSecond = 50;

        public VariableSolaPitchCorrectionEffect(PlaybackRateMap map, int itemLength, int fps)
        {
            this.map = map;
            this.itemLength = itemLength;
            this.fps = fps;
        }

        public override long Duration => Source.Duration;

        /// <summary>
        /// Pitch is the inverse of the absolute rate, capped at 4. For example, 200% gives 0.5, 50%
        /// gives 2, and 10% gives 10, which is capped to 4. Non-finite rates and rates at or below
        /// 0.1% give 1.
        /// </summary>
        internal static double GetPitch(double playbackRatePercent)
        {
            var absoluteRate = Math.Abs(playbackRatePercent / 100);
            if (!double.IsFinite(absoluteRate) || absoluteRate <= MinimumAbsoluteRate)
                return 1;

            var pitch = 1 / absoluteRate;
            return double.IsFinite(pitch) ? Math.Min(pitch, MaximumPitch) : 1;
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            // The request is capped to what is left of Duration and made even, so only whole
            // stereo frames are produced.
            if (Duration != long.MaxValue)
                count = (int)Math.Min(count, Math.Max(0, Duration - Position));
            count -= count % 2;

            var produced = 0;
            while (produced < count)
            {
                // ReceiveSamples takes and returns frame counts, so the result is doubled to get
                // floats.
                var available = processor.ReceiveSamples(destBuffer.AsSpan(offset + produced, count - produced), (count - produced) / 2);
                if (available > 0)
                {
                    produced += available * 2;
                    continue;
                }

                if (isEndOfStream)
                    break;

                var read = Source.Read(inputBuffer, 0, inputBuffer.Length);
                read -= read % 2;
                if (read <= 0)
                {
                    // After the input ends, Flush releases the processor's buffered tail. Later
                    // loops only drain it.
                    isEndOfStream = true;
                    processor.Flush();
                    continue;
                }

                // Half the block length is added, so the rate is sampled at the block's center.
                var outputPosition = inputPosition + read / 2;
                var tick = PositionToTime(outputPosition).Ticks;
                var playbackRate = map.GetTable(itemLength, fps).GetRate(tick);
                processor.Pitch = GetPitch(playbackRate);
                processor.PutSamples(inputBuffer.AsSpan(0, read), read / 2);
                inputPosition += read;
            }

            return produced;
        }

        protected override void seek(long position)
        {
            Source.Seek(position);
            inputPosition = position;
            isEndOfStream = false;

            // A block is Hz*2/50 floats, rounded down to even, with a minimum of 2. At 48000 Hz
            // that is 1920 floats, or 960 frames.
            var frames = Math.Max(2, Source.Hz * 2 / ProcessingBlocksPerSecond);
            frames -= frames % 2;
            if (inputBuffer.Length != frames)
                inputBuffer = new float[frames];

            // Clears buffered audio from before the seek and restores a neutral stereo setup at
            // the source rate.
            processor.Clear();
            processor.Channels = 2;
            processor.SampleRate = Source.Hz;
            processor.Tempo = 1;
            processor.Pitch = 1;
        }
    }
}
