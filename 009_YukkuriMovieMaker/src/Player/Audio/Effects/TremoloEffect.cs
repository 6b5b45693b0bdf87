/*
 * Applies an NWaves tremolo with separate left and right filters. Their depth, frequency and index
 * follow the item's animations. Each UpdateFilter call evaluates the animations at the current
 * frame and pushes the values to both filters only on the first call or when a value changed.
 */
using NWaves.Effects;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class TremoloEffect : WetDryNWavesOnlineEffectFilterEffectBase<global::NWaves.Effects.TremoloEffect>
    {
        readonly global::YukkuriMovieMaker.Project.Effects.Audio.TremoloEffect item;
        /// <summary>
        /// Forces the first update even if the animated values equal the fields' default of 0.
        /// </summary>
        bool isFirst = true;
        float freq;
        float depth;
        float index;
        readonly TimeSpan duration;

        public TremoloEffect(global::YukkuriMovieMaker.Project.Effects.Audio.TremoloEffect item, TimeSpan duration) : base(item, duration)
        {
            this.item = item;
            this.duration = duration;
        }

        protected override global::NWaves.Effects.TremoloEffect CreateFilter()
        {
            // These starting parameters are replaced by the first UpdateFilter call.
            return new global::NWaves.Effects.TremoloEffect(Input.Hz, 0.5f, 10f, 0.5f);
        }
        protected override void UpdateFilter(global::NWaves.Effects.TremoloEffect left, global::NWaves.Effects.TremoloEffect right, long position)
        {
            base.UpdateFilter(left, right, position);
            // Position counts interleaved values. Dividing by Channel gives the frame index that
            // GetValue expects, and len is the item length in frames.
            var s = position / Channel;
            var len = (int)(Input.Hz * duration.TotalSeconds);
            // Depth is stored as a percentage, e.g. 50 becomes 0.5.
            var d = (float)(item.Depth.GetValue(s, len, Input.Hz) / 100);
            var f = (float)(item.Frequency.GetValue(s, len, Input.Hz));
            var i = (float)(item.Index.GetValue(s, len, Input.Hz));
            // Exact float comparison against the previous values avoids setting the filters'
            // properties again when nothing moved.
            if (isFirst || depth != d || freq != f || index != i)
            {
                UpdateFilter(left, d, f, i);
                UpdateFilter(right, d, f, i);
            }
            isFirst = false;
            depth = d;
            freq = f;
            index = i;
        }

        static void UpdateFilter(global::NWaves.Effects.TremoloEffect effect, float depth, float freq, float index)
        {
            effect.Depth = depth;
            effect.Frequency = freq;
            effect.Index = index;
        }
    }
}
