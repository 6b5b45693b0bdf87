/*
 * Applies an animated notch filter to each stereo channel. Before every frame the base calls
 * UpdateFilter, which samples frequency and Q. It retunes both NWaves notch filters only on the
 * first call or when either value differs from the last one.
 */
using static YukkuriMovieMaker.Player.Audio.AudioStreamBase;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal class NotchFilterEffect : NWavesOnlineEffectFilterEffectBase<NWaves.Filters.BiQuad.NotchFilter>
    {
        private readonly Project.Effects.Audio.NotchFilterEffect item;
        private readonly TimeSpan duration;
        private bool isFirst;
        private double freq;
        private double q;

        public NotchFilterEffect(Project.Effects.Audio.NotchFilterEffect item, TimeSpan duration)
        {
            this.item = item;
            this.duration = duration;

            isFirst = true;
        }

        protected override NWaves.Filters.BiQuad.NotchFilter CreateFilter()
        {
            // Starts with zero parameters. isFirst guarantees that Change runs before the first
            // sample is processed.
            return new NWaves.Filters.BiQuad.NotchFilter(0, 0);
        }

        protected override void UpdateFilter(NWaves.Filters.BiQuad.NotchFilter left, NWaves.Filters.BiQuad.NotchFilter right, long position)
        {
            var framePosition = position / Channel;
            var frameDuration = (int)(Input.Hz * duration.TotalSeconds);
            // The frequency is normalized to the sample rate, so 1000 Hz at 44100 Hz becomes about
            // 0.0227.
            var f = item.Frequency.GetValue(framePosition, frameDuration, Input.Hz) / Input.Hz;
            var q = item.Q.GetValue(framePosition, frameDuration, Input.Hz);
            if (isFirst || freq != f || this.q != q)
            {
                left.Change(f, q);
                right.Change(f, q);
            }
            isFirst = false;
            freq = f;
            this.q = q;
        }
    }
}
