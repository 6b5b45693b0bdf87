/*
 * Registers the star shape at plugin order 6. It reports exo support for both shape and mask, and
 * creates a StarShapeParameter bound to the given store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape
{
    [PluginOrder(6)]
    public class StarShapePlugin : IShapePlugin
    {
        public string Name => Resources.Localization.Texts.ShapeTypeStarName;

        public bool IsExoShapeSupported { get; } = true;
        public bool IsExoMaskSupported { get; } = true;

        public IShapeParameter CreateShapeParameter(Project.SharedDataStore store)
        {
            return new Project.Items.StarShapeParameter(store);
        }
    }
}
