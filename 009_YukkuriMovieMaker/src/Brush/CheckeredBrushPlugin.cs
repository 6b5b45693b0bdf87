/*
 * Registers the checkered brush as a brush plugin, giving a localized name and a new
 * CheckeredBrushParameter on each call.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Brush;

namespace YukkuriMovieMaker.Brush
{
    internal class CheckeredBrushPlugin : IBrushPlugin
    {
        public string Name => Resources.Localization.Texts.CheckeredBrushPluginName;

        public IBrushParameter CreateBrushParameter()
        {
            return new CheckeredBrushParameter();
        }
    }
}
