/*
 * Creates theme resource keys owned by YMM4Colors.
 */
using System.Windows;

namespace YukkuriMovieMaker.Theme
{
    public class YMM4Colors
    {
        /// <summary>
        /// Each key's name drops the trailing three characters, so IconBrushKey gives "IconBrush".
        /// </summary>
        public static ResourceKey IconBrushKey { get; } =
            new ComponentResourceKey(typeof(YMM4Colors),
                nameof(IconBrushKey)[..^3]);

        public static ResourceKey IconBorderBrushKey { get; } =
            new ComponentResourceKey(typeof(YMM4Colors),
                nameof(IconBorderBrushKey)[..^3]);
    }
}
