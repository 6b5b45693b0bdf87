/*
 * Applies an animated low-shelf filter to interleaved stereo audio using a pair of NWaves biquad
 * filters, one per channel. The base class calls UpdateFilter before each frame. There this class
 * samples the item's frequency, Q and gain animations, and it retunes both filters only on the
 * first call or when one of the three values has changed.
 */
using NWaves.Filters.BiQuad;
using YukkuriMovieMaker.Project.Effects.Audio;
using static YukkuriMovieMaker.Player.Audio.AudioStreamBase;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal class LowShelfFilterEffect : NWavesOnlineEffectFilterEffectBase<LowShelfFilter>
    {
        private readonly Project.Effects.Audio.LowShelfFilterEffect item;
        private readonly TimeSpan duration;
        private bool isFirst;
        private double freq;
        private double q;
        private double gain;

        public LowShelfFilterEffect(Project.Effects.Audio.LowShelfFilterEffect item, TimeSpan duration)
        {
            this.item = item;
            this.duration = duration;

            isFirst = true;
        }

        protected override LowShelfFilter CreateFilter()
        {
            // These are placeholder parameters. They are replaced on the first UpdateFilter call,
            // because isFirst forces a Change.
            return new LowShelfFilter(0, 0, 1);
        }

        protected override void UpdateFilter(LowShelfFilter left, LowShelfFilter right, long position)
        {
            var framePosition = position / Channel;
            var frameDuration = (int)(Input.Hz * duration.TotalSeconds);
            // The frequency is divided by the sample rate to give the normalized value passed to
            // Change, so 200 Hz at 48000 Hz becomes about 0.00417.
            var f = item.Frequency.GetValue(framePosition, frameDuration, Input.Hz) / Input.Hz;
            var q = item.Q.GetValue(framePosition, frameDuration, Input.Hz);
            var gain = item.Gain.GetValue(framePosition, frameDuration, Input.Hz);
            // Comparing with the stored values means the coefficients are not recalculated on
            // every frame while the animations hold steady.
            if (isFirst || freq != f || this.q != q || this.gain != gain)
            {
                left.Change(f, q, gain);
                right.Change(f, q, gain);
            }
            isFirst = false;
            freq = f;
            this.q = q;
            this.gain = gain;
        }
    }
}
