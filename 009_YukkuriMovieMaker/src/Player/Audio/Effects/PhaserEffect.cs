/*
 * Drives a pair of NWaves phasers, one per channel, from animated LFO frequency, minimum and
 * maximum frequency, and Q, on top of the wet/dry handling in the base class. On each frame the
 * base UpdateFilter runs first. Then the four animations are sampled and copied into both phasers,
 * but only on the first call or when any of them changed.
 */
using NWaves.Effects;
using static YukkuriMovieMaker.Player.Audio.AudioStreamBase;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal class PhaserEffect : WetDryNWavesOnlineEffectFilterEffectBase<NWaves.Effects.PhaserEffect>
    {
        private readonly Project.Effects.Audio.PhaserEffect item;
        private readonly TimeSpan duration;
        private bool isFirst;
        private float lfo;
        private float min;
        private float max;
        private float q;

        public PhaserEffect(Project.Effects.Audio.PhaserEffect item, TimeSpan duration) : base(item, duration)
        {
            this.item = item;
            this.duration = duration;
            isFirst = true;
        }

        protected override NWaves.Effects.PhaserEffect CreateFilter()
        {
            // Reads Input.Hz, so Input must be set before the first read creates the filters. The
            // other arguments are placeholders that the first UpdateFilter call replaces.
            return new NWaves.Effects.PhaserEffect(Input.Hz, 0, 300, 3000, 0.5f);
        }

        protected override void UpdateFilter(NWaves.Effects.PhaserEffect left, NWaves.Effects.PhaserEffect right, long position)
        {
            base.UpdateFilter(left, right, position);
            var framePosition = position / Channel;
            var frameDuration = (int)(Input.Hz * duration.TotalSeconds);
            // The values are cast to float to match the phaser properties and the stored fields
            // they are compared with.
            var lfo = (float)item.LfoFrequency.GetValue(framePosition, frameDuration, Input.Hz);
            var min = (float)item.MinFrequency.GetValue(framePosition, frameDuration, Input.Hz);
            var max = (float)item.MaxFrequency.GetValue(framePosition, frameDuration, Input.Hz);
            var q = (float)item.Q.GetValue(framePosition, frameDuration, Input.Hz);
            if (isFirst || this.lfo != lfo || this.min != min || this.max != max || this.q != q)
            {
                UpdateFilter(left, lfo, min, max, q);
                UpdateFilter(right, lfo, min, max, q);
            }
            isFirst = false;
            this.lfo = lfo;
            this.min = min;
            this.max = max;
            this.q = q;
        }

        /// <summary>
        /// Sets the four tuning properties on one phaser; it is called once for each channel.
        /// </summary>
        private static void UpdateFilter(NWaves.Effects.PhaserEffect effect, float lfo, float min, float max, float q)
        {
            effect.LfoFrequency = lfo;
            effect.MinFrequency = min;
            effect.MaxFrequency = max;
            effect.Q = q;
        }
    }
}
