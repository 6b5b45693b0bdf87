/*
 * Registers the arrow shape type under its localized name: exo shape export is supported but exo
 * mask export is not, and each parameter is created with the given shared store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape
{
    [PluginOrder(9)]
    public class ArrowShapePlugin : IShapePlugin
    {
        public string Name => Texts.ShapeTypeArrowName;

        public bool IsExoShapeSupported => true;
        public bool IsExoMaskSupported => false;

        public IShapeParameter CreateShapeParameter(SharedDataStore store)
        {
            return new ArrowShapeParameter(store);
        }
    }

}
