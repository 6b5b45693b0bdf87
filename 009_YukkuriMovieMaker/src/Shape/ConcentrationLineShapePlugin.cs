/*
 * Registers the concentration-line shape type with plugin order 11. It supports exo shape output
 * but not exo mask output, and creates a ConcentrationLineShapeParameter from the given
 * shared-data store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape;

[PluginOrder(11)]
public class ConcentrationLineShapePlugin : IShapePlugin
{
    public bool IsExoShapeSupported => true;

    public bool IsExoMaskSupported => false;

    public string Name => Texts.ShapeTypeConcentrationLineName;

    public IShapeParameter CreateShapeParameter(SharedDataStore store)
    {
        return new ConcentrationLineShapeParameter(store);
    }
}
