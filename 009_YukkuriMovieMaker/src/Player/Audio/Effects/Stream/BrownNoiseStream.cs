/*
 * Generates endless brown noise as interleaved float samples by adding scaled white noise to the
 * previous output value for each channel. The running values are clamped to [-1, 1], and a Seek
 * resets them to zero.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects.Stream
{
    public class BrownNoiseStream : IAudioStream
    {
        /// <summary>
        /// Also scales the random step size, because faster sampling rates take smaller steps per
        /// sample.
        /// </summary>
        private int samplingRate; // sampling rate
        private bool isStereo; // is stereo
        private readonly Random random;
        private readonly double factor;
        private double prevL;
        private double prevR;
        private long position;
        public BrownNoiseStream(int samplingRate, bool isStereo, int? seed = null)
        {
            this.samplingRate = samplingRate;
            this.isStereo = isStereo;
            random = new Random(seed ?? Environment.TickCount);
            // At 48000 Hz this is 4 / 219.09 ≈ 0.0183, so each step moves at most about 0.018.
            factor = (1 / Math.Sqrt(this.samplingRate)) * 4;
        }
        public int Hz { get => samplingRate; }

        public long Position => position;

        public long Duration => long.MaxValue;

        public void Seek(TimeSpan time)
        {
            // Position is counted in interleaved samples, two per frame, so one second at 48000 Hz
            // maps to 96000.
            Seek((long)(time.TotalSeconds * Hz * 2));
        }

        public void Seek(long position)
        {
            // Seeking restarts the walk from silence, but the random generator keeps its state.
            ResetState();
            this.position = position;
        }

        protected void ResetState()
        {
            prevL = prevR = 0.0;
        }

        public int Read(float[] destBuffer, int offset, int count)
        {
            // Each frame takes two slots in the buffer, so count is treated as a sample count and
            // halved.
            var samples = count / 2;
            var amp = 0.99f;
            for (int i = 0; i < samples; i++)
            {
                // 白色雑音の生成−1～1
                var sr = random.NextDouble() * 2 - 1;
                var sl = random.NextDouble() * 2 - 1;
                // 実際の作用出力 (−1～1)
                var dataL = Math.Clamp(prevL + factor * sr, -1.0, 1.0);
                var dataR = Math.Clamp(prevR + factor * sl, -1.0, 1.0);

                // 作用の保存
                prevL = dataL;
                prevR = dataR;
                var ofs2 = offset + i * 2;
                destBuffer[ofs2] = (float)dataL * amp;
                // In mono the right slot copies the already scaled left value, so both slots
                // match.
                destBuffer[ofs2 + 1] = isStereo ? (float)dataR * amp : destBuffer[ofs2];
            }
            // Advances by the requested count, which matches the value returned.
            this.position += count;
            return count;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // No resources are held, so disposing only records the flag.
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
