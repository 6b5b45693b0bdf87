/*
 * Registers the wedge shape at plugin order 8. It reports exo support for shape output but not for
 * masks, and creates a WedgeShapeParameter bound to the given store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape
{
    [PluginOrder(8)]
    public class WedgeShapePlugin : IShapePlugin
    {
        public string Name => Resources.Localization.Texts.ShapeTypeWedgeName;

        public bool IsExoShapeSupported { get; } = true;
        public bool IsExoMaskSupported { get; } = false;

        public IShapeParameter CreateShapeParameter(YukkuriMovieMaker.Project.SharedDataStore store)
        {
            return new YukkuriMovieMaker.Project.Items.WedgeShapeParameter(store);
        }
    }
}
