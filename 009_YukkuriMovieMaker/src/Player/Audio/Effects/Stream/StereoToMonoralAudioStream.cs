/*
 * Wraps an interleaved stereo stream and presents it as mono. Each read fetches twice the
 * requested count and averages each left and right pair into one sample. Position, duration and
 * sample-index seeks are halved or doubled to convert between the two sample counts, while time
 * seeks pass straight through.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects.Stream
{
    internal class StereoToMonoralAudioStream : IAudioStream
    {
        private readonly IAudioStream source;
        private float[] buffer;

        public StereoToMonoralAudioStream(IAudioStream source)
        {
            this.source = source;
            this.buffer = [];
        }

        public int Hz => source.Hz;

        public long Position => source.Position / 2;

        public long Duration => source.Duration / 2;

        public void Dispose()
        {
            source.Dispose();
        }

        public int Read(float[] destBuffer, int offset, int count)
        {
            if (buffer.Length < count * 2)
            {
                buffer = new float[count * 2];
            }

            var read = source.Read(buffer, 0, count * 2);
            for (int i = 0; i < read / 2; i++)
            {
                // Example: left 0.4 and right 0.2 give 0.3.
                destBuffer[offset + i] = (buffer[i * 2] + buffer[i * 2 + 1]) / 2;
            }
            return read / 2;
        }

        public void Seek(TimeSpan time)
        {
            source.Seek(time);
        }

        public void Seek(long position)
        {
            source.Seek(position * 2);
        }
    }
}
