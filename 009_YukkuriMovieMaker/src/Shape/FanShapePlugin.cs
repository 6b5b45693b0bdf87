/*
 * Registers the fan shape plugin at order 7, with exo shape support but no exo mask support; each
 * call creates a new FanShapeParameter from the given store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape;

[PluginOrder(7)]
public class FanShapePlugin : IShapePlugin
{
    public string Name => Texts.ShapeTypeFanName;
    public bool IsExoShapeSupported => true;
    public bool IsExoMaskSupported => false;


    public IShapeParameter CreateShapeParameter(SharedDataStore store) => new FanShapeParameter(store);
}
