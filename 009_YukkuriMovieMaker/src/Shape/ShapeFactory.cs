/*
 * Finds the loaded shape plugin whose runtime type equals the given type exactly; First throws
 * when none matches.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape
{
    public class ShapeFactory
    {
        public static IShapePlugin GetPlugin(Type type)
        {
            return PluginLoader.ShapePlugins.First(x => x.GetType() == type);
        }
    }
}
