/*
 * Registers the circle shape type with plugin order 1, supporting both exo shape and exo mask
 * output. It creates a CircleShapeParameter from the given shared-data store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape;

[PluginOrder(1)]
public class CircleShapePlugin : IShapePlugin
{
    public bool IsExoShapeSupported => true;

    public bool IsExoMaskSupported => true;

    public string Name => Texts.ShapeTypeCircleName;

    public IShapeParameter CreateShapeParameter(SharedDataStore store)
    {
        return new CircleShapeParameter(store);
    }
}
