/*
 * Drives one NWaves wah-wah filter per channel from the project item's animated parameters. The
 * base class first sets the wet/dry mix. This class then evaluates the LFO frequency, minimum and
 * maximum frequency and Q at the current frame. It pushes them to both filters only on the first
 * update or when any value has changed, and it caches the last values for the next comparison.
 */
using NWaves.Effects;
using NWaves.Filters.Base;
using System;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class WahWahEffect : WetDryNWavesOnlineEffectFilterEffectBase<WahwahEffect>
    {
        private readonly Project.Effects.Audio.WahWahEffect item;
        private bool isFirst;
        private float lfo;
        private float min;
        private float max;
        private float q;
        private readonly TimeSpan duration;

        public WahWahEffect(Project.Effects.Audio.WahWahEffect item, TimeSpan duration) : base(item, duration)
        {
            this.item = item;
            this.duration = duration;
            isFirst = true;
        }

        protected override WahwahEffect CreateFilter()
        {
            // The parameters given here are replaced on the first UpdateFilter, because isFirst
            // forces all four values to be written.
            return new WahwahEffect(Input.Hz, 0, 300f, 1500f, 0.5f);
        }

        protected override void UpdateFilter(WahwahEffect left, WahwahEffect right, long position)
        {
            base.UpdateFilter(left, right, position);

            // position counts interleaved samples, so dividing by Channel gives the frame. length
            // is the item's duration in frames, for example 2 s at 44100 Hz gives 88200.
            var frame = position / Channel;
            var length = (int)(Input.Hz * duration.TotalSeconds);
            var newLfo = (float)item.LfoFrequency.GetValue(frame, length, Input.Hz);
            var newMin = (float)item.MinFrequency.GetValue(frame, length, Input.Hz);
            var newMax = (float)item.MaxFrequency.GetValue(frame, length, Input.Hz);
            var newQ = (float)item.Q.GetValue(frame, length, Input.Hz);

            if (isFirst || lfo != newLfo || min != newMin || max != newMax || q != newQ)
            {
                UpdateFilter(left, newLfo, newMin, newMax, newQ);
                UpdateFilter(right, newLfo, newMin, newMax, newQ);
            }

            isFirst = false;
            lfo = newLfo;
            min = newMin;
            max = newMax;
            q = newQ;
        }

        private static void UpdateFilter(WahwahEffect effect, float lfo, float min, float max, float q)
        {
            effect.LfoFrequency = lfo;
            effect.MinFrequency = min;
            effect.MaxFrequency = max;
            effect.Q = q;
        }
    }
}
