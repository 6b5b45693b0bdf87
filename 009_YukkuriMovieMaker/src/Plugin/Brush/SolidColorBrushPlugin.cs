/*
 * Exposes the solid colour brush as a plugin ordered first and marked primary, creating a new
 * white SolidColorBrushParameter on each request.
 */
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Brush
{
    [PluginOrder(0)]
    [PrimaryPlugin]
    class SolidColorBrushPlugin : IBrushPlugin
    {
        public string Name => Texts.SolidColorBrushPluginName;

        public IBrushParameter CreateBrushParameter()
        {
            return new SolidColorBrushParameter();
        }
    }
}
