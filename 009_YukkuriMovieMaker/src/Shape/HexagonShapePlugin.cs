/*
 * Registers the hexagon shape plugin at order 5, supporting both exo shape and exo mask output;
 * each call creates a new HexagonShapeParameter from the given store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape;

[PluginOrder(5)]
public class HexagonShapePlugin : IShapePlugin
{
    public string Name => Texts.ShapeTypeHexagonName;
    public bool IsExoShapeSupported => true;
    public bool IsExoMaskSupported => true;


    public IShapeParameter CreateShapeParameter(SharedDataStore store) => new HexagonShapeParameter(store);
}
