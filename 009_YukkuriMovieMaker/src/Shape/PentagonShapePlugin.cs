/*
 * Registers the pentagon shape at plugin order 4. It reports exo support for both shape and mask
 * output, and creates a PentagonShapeParameter attached to the given shared store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape
{
    [PluginOrder(4)]
    public class PentagonShapePlugin : IShapePlugin
    {
        public string Name => Resources.Localization.Texts.ShapeTypePentagonName;

        public bool IsExoShapeSupported { get; } = true;
        public bool IsExoMaskSupported { get; } = true;

        public IShapeParameter CreateShapeParameter(YukkuriMovieMaker.Project.SharedDataStore store)
        {
            return new YukkuriMovieMaker.Project.Items.PentagonShapeParameter(store);
        }
    }
}
