/*
 * Finds loaded brush plugins by exact runtime type and builds their parameters. A parameter counts
 * as solid-color when its type equals the type of the primary plugin's parameter; a throwaway
 * instance is created just for that comparison.
 */
using System.Windows.Media;

namespace YukkuriMovieMaker.Plugin.Brush
{
    public static class BrushFactory
    {
        public static IEnumerable<IBrushPlugin> Plugins => PluginLoader.BrushPlugins;
        public static IBrushPlugin GetPlugin(System.Type type)
        {
            return Plugins.Where(x => x.GetType() == type).First();
        }
        public static IBrushParameter CreateBrushParameter(System.Type type)
        {
            return GetPlugin(type).CreateBrushParameter();
        }

        public static bool IsSolidColorBrushParameter(IBrushParameter? parameter)
                => parameter?.GetType() == CreateBrushParameter(PluginLoader.GetPrimaryPluginType<IBrushPlugin>())?.GetType();

        /// <summary>
        /// The color is read through dynamic, so a parameter without a Color member fails only at
        /// run time.
        /// </summary>
        public static Color GetSolidColorBrushColor(IBrushParameter parameter)
            => ((dynamic)parameter).Color;
    }
}
