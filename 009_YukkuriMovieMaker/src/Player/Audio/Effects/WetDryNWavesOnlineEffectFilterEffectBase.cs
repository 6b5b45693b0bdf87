/*
 * Serves as the base for NWaves online effects whose wet/dry balance follows the item's Strength,
 * which is a percentage. On each filter update it evaluates Strength at the current frame. It then
 * sets Dry to 1 − mix and Wet to mix on both channel filters.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects
{
    abstract class WetDryNWavesOnlineEffectFilterEffectBase<T> : NWavesOnlineEffectFilterEffectBase<T> where T : NWaves.Filters.Base.IOnlineFilter, NWaves.Effects.Base.IMixable
    {
        private readonly Project.Effects.Audio.IWetDryAudioEffect item;
        private readonly TimeSpan duration;
        private bool isFirst;
        private float mix = 1f;

        protected WetDryNWavesOnlineEffectFilterEffectBase(Project.Effects.Audio.IWetDryAudioEffect item, TimeSpan duration)
        {
            this.item = item;
            this.duration = duration;
            isFirst = true;
        }

        private void UpdateWetDryMix(T left, T right)
        {
            var frame = position / Channel;
            var length = (int)(Input.Hz * duration.TotalSeconds);
            var mix = (float)(item.Strength.GetValue(frame, length, Input.Hz) / 100.0);

            // After the first call, the filters are left alone while mix is unchanged. Example:
            // Strength 30 gives Wet 0.3 and Dry 0.7.
            if (!isFirst && this.mix == mix) return;
            isFirst = false;

            left.Dry = 1f - mix;
            left.Wet = mix;
            right.Dry = 1f - mix;
            right.Wet = mix;
            this.mix = mix;
        }

        protected override void UpdateFilter(T left, T right, long position)
        {
            UpdateWetDryMix(left, right);
        }
    }
}
