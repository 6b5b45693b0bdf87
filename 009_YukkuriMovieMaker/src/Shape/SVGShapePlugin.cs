/*
 * Registers the SVG shape plugin, which has no order attribute and reports no exo shape or mask
 * support. It creates an SVGShapeParameter bound to the given store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape
{
    public class SVGShapePlugin : IShapePlugin
    {
        public string Name => Resources.Localization.Texts.ShapeTypeSVGName;

        public bool IsExoShapeSupported { get; } = false;
        public bool IsExoMaskSupported { get; } = false;

        public IShapeParameter CreateShapeParameter(YukkuriMovieMaker.Project.SharedDataStore store)
        {
            return new SVGShapeParameter(store);
        }
    }
}
