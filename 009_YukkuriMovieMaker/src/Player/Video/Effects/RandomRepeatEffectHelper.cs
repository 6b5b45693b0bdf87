using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Shared timing of the Random* and Repeat* processors.
    /// </summary>
    static class RandomRepeatEffectHelper
    {
        /// <summary>
        /// A value in -1..1 that stays the same within one span (seconds) and changes at the next;
        /// each channel gives its own sequence. A span of zero or less changes every frame.
        /// </summary>
        public static double GetRandom(EffectDescription desc, double span, int channel)
        {
            var time = desc.ItemPosition.Time.TotalSeconds;
            long segment = span > 0 ? (long)Math.Floor(time / span) : desc.ItemPosition.Frame;
            ulong x = (ulong)segment * 0x9E3779B97F4A7C15UL ^ (ulong)(channel + 1) * 0xBF58476D1CE4E5B9UL;
            x ^= x >> 30; x *= 0xBF58476D1CE4E5B9UL;
            x ^= x >> 27; x *= 0x94D049BB133111EBUL;
            x ^= x >> 31;
            return (x >> 11) * (2.0 / (1UL << 53)) - 1;
        }

        /// <summary>
        /// Goes 0 to 1 over one span (seconds) and back over the next, eased; centred it goes -0.5..0.5.
        /// </summary>
        public static double GetRepeat(EffectDescription desc, double span, EasingType type, EasingMode mode, bool isCentering)
        {
            if (span <= 0)
                return 0;
            var phase = desc.ItemPosition.Time.TotalSeconds / span % 2;
            var rate = phase < 1 ? phase : 2 - phase;
            var eased = Easing.GetValue(type, mode, rate);
            return isCentering ? eased - 0.5 : eased;
        }
    }
}
