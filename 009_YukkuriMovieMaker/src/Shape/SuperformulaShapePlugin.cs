/*
 * Registers the superformula shape at plugin order 10. It reports exo support for shape output
 * only, not mask, and creates a SuperformulaShapeParameter bound to the given store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape
{
    [PluginOrder(10)]
    public class SuperformulaShapePlugin : IShapePlugin
    {
        public string Name => Resources.Localization.Texts.ShapeTypeSuperformulaName;

        public bool IsExoShapeSupported { get; } = true;
        public bool IsExoMaskSupported { get; } = false;

        public IShapeParameter CreateShapeParameter(YukkuriMovieMaker.Project.SharedDataStore store)
        {
            return new YukkuriMovieMaker.Project.Items.SuperformulaShapeParameter(store);
        }
    }
}
