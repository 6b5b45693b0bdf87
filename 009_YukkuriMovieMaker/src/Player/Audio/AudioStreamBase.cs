using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio.Effects;

namespace YukkuriMovieMaker.Player.Audio
{
    /// <summary>
    /// Base of every audio stream: interleaved stereo floats, so a position counts floats
    /// (two per frame). Read and Seek keep Position; subclasses implement read and seek.
    /// </summary>
    public abstract class AudioStreamBase : IAudioStream
    {
        public const int Channel = 2;

        protected readonly DisposeCollector disposer = new();

        public abstract int Hz { get; }
        public abstract long Duration { get; }
        public long Position { get; private set; }

        protected abstract int read(float[] destBuffer, int offset, int count);
        protected abstract void seek(long position);

        public int Read(float[] destBuffer, int offset, int count)
        {
            var r = read(destBuffer, offset, count);
            Position += r;
            return r;
        }

        public void Seek(long position)
        {
            Position = position;
            seek(position);
        }

        public void Seek(TimeSpan time) => Seek(TimeToPosition(time));

        /// <summary>
        /// Rounded toward zero to an even value, so a position stays on a left/right pair.
        /// </summary>
        public long TimeToPosition(TimeSpan time) => TimeToPosition(time.Ticks);

        public long TimeToPosition(long ticks)
        {
            var samples = (Int128)ticks * Channel * Hz / TimeSpan.TicksPerSecond;
            samples -= samples % 2;
            return samples > long.MaxValue ? long.MaxValue : samples < long.MinValue ? long.MinValue : (long)samples;
        }

        public TimeSpan PositionToTime(long position)
        {
            if (Hz <= 0) return TimeSpan.Zero;
            var ticks = (Int128)position * TimeSpan.TicksPerSecond / ((long)Hz * Channel);
            return ticks > TimeSpan.MaxValue.Ticks ? TimeSpan.MaxValue : ticks < TimeSpan.MinValue.Ticks ? TimeSpan.MinValue : TimeSpan.FromTicks((long)ticks);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                disposer.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
