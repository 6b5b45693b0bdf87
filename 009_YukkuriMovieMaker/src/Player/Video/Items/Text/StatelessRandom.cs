namespace YukkuriMovieMaker.Player.Video.Items.Text
{
    /// <summary>
    /// Random numbers that depend only on their keys (no state kept between calls), so the same
    /// seed, stream and index give the same value on every frame.
    /// </summary>
    internal static class StatelessRandom
    {
        /// <summary>
        /// A value in [0, 1) mixed from all the keys (SplitMix64 steps).
        /// </summary>
        public static double GetDouble(ReadOnlySpan<long> keys)
        {
            ulong x = 0x9E3779B97F4A7C15UL;
            foreach (var key in keys)
            {
                x ^= (ulong)key;
                x += 0x9E3779B97F4A7C15UL;
                x ^= x >> 30; x *= 0xBF58476D1CE4E5B9UL;
                x ^= x >> 27; x *= 0x94D049BB133111EBUL;
                x ^= x >> 31;
            }
            return (x >> 11) * (1.0 / (1UL << 53));
        }
    }
}
