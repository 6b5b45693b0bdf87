/*
 * Shifts pitch over time while keeping duration, using SoundTouch SOLA. Source is read in blocks
 * of about 1/50 s. Each block's pitch is set from the pitch value at the block's center frame, and
 * output is drained as in the pitch correction effect. seek sizes the block buffer and resets the
 * processor, so it has to run before reading.
 */
using SoundTouch;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class VariableSolaPitchShiftEffect : SolaEffectBase
    {
        private IPichValue pitchValue;
        private TimeSpan itemDuration;
        private readonly SoundTouchProcessor processor = new();

        private float[] inputBuffer = [];
        private bool isEndOfStream;
        private long inputPosition;

        private const int ProcessingBlocksPerSecond = 50;

        public VariableSolaPitchShiftEffect(IPichValue pitchValue, TimeSpan itemDuration)
        {
            this.pitchValue = pitchValue;
            this.itemDuration = itemDuration;
        }

        public override long Duration => Source.Duration;

        protected override int read(float[] destBuffer, int offset, int count)
        {
            // The request is capped to what is left of Duration and made even, so stereo frames
            // stay whole.
            if (Duration != long.MaxValue)
                count = (int)Math.Min(count, Math.Max(0, Duration - Position));
            count -= count % 2;

            var produced = 0;
            while (produced < count)
            {
                var available = processor.ReceiveSamples(destBuffer.AsSpan(offset + produced, count - produced), (count - produced) / 2);
                if (available > 0)
                {
                    produced += available * 2;
                    continue;
                }

                // Once the input has ended and the processor is drained, a short count is
                // returned.
                if (isEndOfStream)
                    break;

                var read = Source.Read(inputBuffer, 0, inputBuffer.Length);
                read -= read % 2;
                if (read <= 0)
                {
                    isEndOfStream = true;
                    processor.Flush();
                    continue;
                }

                // The item length in frames is the upper bound for the pitch position.
                var totalSamples = Math.Max(0L, (long)(Source.Hz * itemDuration.TotalSeconds));
                // inputPosition/2 is the block's first frame and read/4 is half its frame count,
                // so this is the block center. For example, position 9600 with read 1920 gives
                // frame 5280.
                var position2 = Math.Clamp(inputPosition / 2 + read / 4, 0, totalSamples);
                processor.Pitch = PitchEffect.NormalizeRate(pitchValue.GetRate(position2, totalSamples, Source.Hz));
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

            // A block is Hz*2/50 floats, at least 2 and even. At 44100 Hz that is 1764 floats.
            var frames = Math.Max(2, Source.Hz * 2 / ProcessingBlocksPerSecond);
            frames -= frames % 2;
            if (inputBuffer.Length != frames)
                inputBuffer = new float[frames];

            processor.Clear();
            processor.Channels = 2;
            processor.SampleRate = Source.Hz;
            processor.Tempo = 1;
            processor.Pitch = 1;
        }
    }
}
