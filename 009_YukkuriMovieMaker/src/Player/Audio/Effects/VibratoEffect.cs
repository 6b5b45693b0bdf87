/*
 * Applies an NWaves vibrato with separate left and right filters whose LFO frequency and width
 * follow the item's animations. Each UpdateFilter call evaluates them at the current frame and
 * pushes them to both filters only on the first call or when one changed.
 */
using NWaves.Effects;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class VibratoEffect : WetDryNWavesOnlineEffectFilterEffectBase<global::NWaves.Effects.VibratoEffect>
    {
        readonly global::YukkuriMovieMaker.Project.Effects.Audio.VibratoEffect item;
        /// <summary>
        /// Set in the constructor so the first update always writes the animated values.
        /// </summary>
        bool isFirst;
        float freq;
        float width;
        readonly TimeSpan duration;

        public VibratoEffect(global::YukkuriMovieMaker.Project.Effects.Audio.VibratoEffect item, TimeSpan duration) : base(item, duration)
        {
            this.item = item;
            this.duration = duration;
            isFirst = true;
        }

        protected override global::NWaves.Effects.VibratoEffect CreateFilter()
        {
            // The LFO frequency of 1 and width of 0.003 are placeholders that the first update
            // replaces.
            return new global::NWaves.Effects.VibratoEffect(Input.Hz, 1, 0.003f, global::NWaves.Utils.InterpolationMode.Nearest, 0f);
        }
        protected override void UpdateFilter(global::NWaves.Effects.VibratoEffect left, global::NWaves.Effects.VibratoEffect right, long position)
        {
            base.UpdateFilter(left, right, position);
            // Converts an interleaved value position to a frame index for GetValue. len is the
            // item length in frames.
            var s = position / Channel;
            var len = (int)(Input.Hz * duration.TotalSeconds);
            var f = (float)(item.LfoFrequency.GetValue(s, len, Input.Hz));
            // The animated width is divided by 1000, e.g. 3 becomes 0.003, the same scale as the
            // initial width.
            var w = (float)(item.Width.GetValue(s, len, Input.Hz) / 1000);
            // Exact float comparison skips redundant property writes when neither value moved.
            if (isFirst || freq != f || width != w)
            {
                UpdateFilter(left, f, w);
                UpdateFilter(right, f, w);
            }
            isFirst = false;
            freq = f;
            width = w;
        }

        static void UpdateFilter(global::NWaves.Effects.VibratoEffect effect, float freq, float width)
        {
            effect.LfoFrequency = freq;
            effect.Width = width;
        }
    }
}
