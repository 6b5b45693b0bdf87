/*
 * Integer constants referenced by other code; the class holds no logic or state.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Commons
{
    public class YMM4Constants
    {
        public const int VerySmallValue = -100000;
        public const int VeryLargeValue = 100000;
        public const int MaximumBitmapSize = 16384;
        public const int MaximumShaderImageSize = 4096;
    }
}
