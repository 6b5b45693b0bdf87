/*
 * Primary shape plugin at order 3, shown under the quadrilateral name. Its parameters come from a
 * RectangleShapeParameter bound to the given store, and it reports exo support for both shape and
 * mask output.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape
{
    [PrimaryPlugin]
    [PluginOrder(3)]
    public class QuadrilateralShapePlugin : IShapePlugin
    {
        public string Name => Resources.Localization.Texts.ShapeTypeQuadrilateralName;

        public bool IsExoShapeSupported { get; } = true;
        public bool IsExoMaskSupported { get; } = true;

        public IShapeParameter CreateShapeParameter(YukkuriMovieMaker.Project.SharedDataStore store)
        {
            return new YukkuriMovieMaker.Project.Items.RectangleShapeParameter(store);
        }
    }
}
