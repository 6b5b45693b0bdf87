/*
 * Registers the background shape type with plugin order 0, supporting both exo shape and exo mask
 * output. It creates a BackgroundShapeParameter bound to the given shared-data store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape;

[PluginOrder(0)]
public class BackgroundShapePlugin : IShapePlugin
{
    public bool IsExoShapeSupported => true;

    public bool IsExoMaskSupported => true;

    public string Name => Texts.ShapeTypeBackgroundName;

    public IShapeParameter CreateShapeParameter(SharedDataStore store)
    {
        return new BackgroundShapeParameter(store);
    }
}
