/*
 * Registers the square gradient brush with its localized name, gradient group and sort order,
 * creating a fresh default SquareGradientBrushParameter per request.
 */
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Brush
{
    internal class SquareGradientBrushPlugin : IBrushPlugin
    {
        public string Name => Texts.SquareGradientBrushPluginName;

        public string DefaultGroupName => Texts.BrushGroupGradientName;

        public int DefaultOrder => 215;

        public IBrushParameter CreateBrushParameter()
        {
            return new SquareGradientBrushParameter();
        }
    }
}
