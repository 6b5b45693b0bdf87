/*
 * Registers the bitmap brush under its localized name and returns a new BitmapBrushParameter with
 * default settings on each request.
 */
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Brush
{
    class BitmapBrushPlugin : IBrushPlugin
    {
        public string Name => Texts.BitmapBrushPluginName;

        public IBrushParameter CreateBrushParameter()
        {
            return new BitmapBrushParameter();
        }
    }
}
