/*
 * Registers the triangle shape at plugin order 2. It reports exo support for both shape and mask
 * output, and creates a TriangleShapeParameter bound to the given store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape
{
    [PluginOrder(2)]
    public class TriangleShapePlugin : IShapePlugin
    {
        public string Name => Resources.Localization.Texts.ShapeTypeTriangleName;

        public bool IsExoShapeSupported { get; } = true;
        public bool IsExoMaskSupported { get; } = true;

        public IShapeParameter CreateShapeParameter(YukkuriMovieMaker.Project.SharedDataStore store)
        {
            return new YukkuriMovieMaker.Project.Items.TriangleShapeParameter(store);
        }
    }
}
