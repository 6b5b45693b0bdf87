
/*
 * Gives a finite length to input that reports a duration at or above the threshold, which is
 * treated as infinite. The length comes from the provider or from itemDuration. Reads and seeks
 * are clamped to it. Finite input passes through unchanged.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class VirtualContentWindowEffect : EffectBase
    {
        private TimeSpan itemDuration;
        private bool addInterpolationMargin;
        private readonly Func<TimeSpan>? windowDurationProvider;
        private const long InfiniteDurationThreshold = 0x3FFFFFFFFFFFFFFF;

        public VirtualContentWindowEffect(
            TimeSpan itemDuration,
            bool addInterpolationMargin = false,
            Func<TimeSpan>? windowDurationProvider = null)
        {
            this.itemDuration = itemDuration;
            this.addInterpolationMargin = addInterpolationMargin;
            this.windowDurationProvider = windowDurationProvider;
        }

        public override int Hz => Input.Hz;
        public override long Duration => IsWindowEnabled ? GetWindowDuration() : Input.Duration;
        internal bool IsWindowEnabled => Input.Duration >= InfiniteDurationThreshold;

        private long GetWindowDuration()
        {
            var conservativeDuration = windowDurationProvider?.Invoke() ?? itemDuration;
            // Seconds times Hz times Channel, plus one extra frame's samples when the margin is
            // on. With Channel 2, 2 s at 48000 Hz gives 192000+2=192002.
            var maxContentTicks = conservativeDuration.TotalSeconds * Hz * Channel + (addInterpolationMargin ? Channel : 0);
            // Zero, negative or NaN lengths give an empty window.
            if (maxContentTicks <= 0 || double.IsNaN(maxContentTicks))
                return 0;
            // Too large for a long, so the length is held at the largest multiple of Channel.
            if (maxContentTicks >= long.MaxValue)
                return long.MaxValue - long.MaxValue % Channel;

            return (long)maxContentTicks - (long)maxContentTicks % Channel;
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            if (IsWindowEnabled)
                count = (int)Math.Min(count, Math.Max(0, Duration - Position));
            return Input.Read(destBuffer, offset, count);
        }

        protected override void seek(long position)
        {
            // A seek beyond the window lands at its end.
            Input.Seek(IsWindowEnabled ? Math.Min(position, Duration) : position);
        }
    }
}
