/*
 * Applies an NWaves tube distortion with separate left and right filters. Input gain, output gain,
 * Q and distortion follow the item's animations. Rh and Rl are read once when the filter is
 * created. Each UpdateFilter call evaluates the animations at the current frame and pushes them to
 * both filters only on the first call or when a value changed.
 */
using NWaves.Effects;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class TubeDistortionEffect : WetDryNWavesOnlineEffectFilterEffectBase<NWaves.Effects.TubeDistortionEffect>
    {
        readonly global::YukkuriMovieMaker.Project.Effects.Audio.TubeDistortionEffect item;
        /// <summary>
        /// Set in the constructor so the first update always writes the animated values.
        /// </summary>
        bool isFirst;
        float inputGain;
        float outputGain;
        float q;
        float dist;
        readonly TimeSpan duration;

        public TubeDistortionEffect(global::YukkuriMovieMaker.Project.Effects.Audio.TubeDistortionEffect item, TimeSpan duration) : base(item, duration)
        {
            this.item = item;
            this.duration = duration;
            isFirst = true;
        }

        protected override global::NWaves.Effects.TubeDistortionEffect CreateFilter()
        {
            // The fixed gains, Q and distortion are replaced at the first update. Rh and Rl are
            // passed only here, so later changes to them reach the filters only when a filter is
            // recreated.
            return new global::NWaves.Effects.TubeDistortionEffect(20, -12, -0.2f, 5, (float)item.Rh, (float)item.Rl);
        }
        protected override void UpdateFilter(global::NWaves.Effects.TubeDistortionEffect left, global::NWaves.Effects.TubeDistortionEffect right, long position)
        {
            base.UpdateFilter(left, right, position);
            // Converts an interleaved value position to a frame index, the unit GetValue uses
            // along with len.
            var s = position / Channel;
            var len = (int)(Input.Hz * duration.TotalSeconds);
            var ig = (float)(item.InputGain.GetValue(s, len, Input.Hz));
            var og = (float)(item.OutputGain.GetValue(s, len, Input.Hz));
            var _q = (float)(item.Q.GetValue(s, len, Input.Hz));
            var d = (float)(item.Dist.GetValue(s, len, Input.Hz));
            // Any one of the four values changing rewrites all four on both channels.
            if (isFirst || inputGain != ig || outputGain != og || q != _q || dist != d)
            {
                UpdateFilter(left, ig, og, _q, d);
                UpdateFilter(right, ig, og, _q, d);
            }
            isFirst = false;
            inputGain = ig;
            outputGain = og;
            q = _q;
            dist = d;
        }

        /// <summary>
        /// Writes one set of values to a single filter. It is called once per channel.
        /// </summary>
        static void UpdateFilter(global::NWaves.Effects.TubeDistortionEffect effect, float inputGain, float outputGain, float q, float dist)
        {
            effect.InputGain = inputGain;
            effect.OutputGain = outputGain;
            effect.Q = q;
            effect.Dist = dist;
        }
    }
}
