/*
 * Registers the color-spot gradient brush under the gradient group with order 250, and creates a
 * parameter with its four default spots on each request.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Brush
{
    internal class ColorSpotGradientBrushPlugin : IBrushPlugin
    {
        public string Name => Texts.ColorSpotGradientBrushPluginName;

        public string DefaultGroupName => Texts.BrushGroupGradientName;

        public int DefaultOrder => 250;

        public IBrushParameter CreateBrushParameter()
        {
            return new ColorSpotGradientBrushParameter();
        }
    }
}
