/*
 * Applies an animated peaking filter to interleaved stereo audio with two NWaves biquad filters,
 * one per channel. Before each frame the base calls UpdateFilter, which samples frequency, Q and
 * gain. Both filters are changed together, and only on the first call or when a value has moved.
 */
using static YukkuriMovieMaker.Player.Audio.AudioStreamBase;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal class PeakFilterEffect : NWavesOnlineEffectFilterEffectBase<NWaves.Filters.BiQuad.PeakFilter>
    {
        private readonly Project.Effects.Audio.PeakFilterEffect item;
        private readonly TimeSpan duration;
        private bool isFirst;
        private double freq;
        private double q;
        private double gain;

        public PeakFilterEffect(Project.Effects.Audio.PeakFilterEffect item, TimeSpan duration)
        {
            this.item = item;
            this.duration = duration;

            isFirst = true;
        }

        protected override NWaves.Filters.BiQuad.PeakFilter CreateFilter()
        {
            // These are placeholder parameters. They are replaced on the first UpdateFilter call,
            // because isFirst forces a Change.
            return new NWaves.Filters.BiQuad.PeakFilter(0, 0, 1);
        }

        protected override void UpdateFilter(NWaves.Filters.BiQuad.PeakFilter left, NWaves.Filters.BiQuad.PeakFilter right, long position)
        {
            var framePosition = position / Channel;
            var frameDuration = (int)(Input.Hz * duration.TotalSeconds);
            // The frequency is normalized to the sample rate, so 3000 Hz at 48000 Hz becomes
            // 0.0625.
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
