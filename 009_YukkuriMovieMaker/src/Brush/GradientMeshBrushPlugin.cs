/*
 * Describes the gradient mesh brush as a brush plugin with its name, group and order 240, and
 * creates a new GradientMeshBrushParameter whenever one is requested.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Brush
{
    internal class GradientMeshBrushPlugin : IBrushPlugin
    {
        public string Name => Texts.GradientMeshBrushPluginName;
        public string DefaultGroupName => Texts.BrushGroupGradientName;
        public int DefaultOrder => 240;

        public IBrushParameter CreateBrushParameter()
        {
            return new GradientMeshBrushParameter();
        }
    }
}
