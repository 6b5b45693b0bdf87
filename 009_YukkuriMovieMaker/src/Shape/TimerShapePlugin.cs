/*
 * Registers the timer shape at plugin order 12. It reports exo support for shape output but not
 * for masks, and creates a TimerShapeParameter bound to the given store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape
{
    [PluginOrder(12)]
    public class TimerShapePlugin : IShapePlugin
    {
        public string Name => Resources.Localization.Texts.ShapeTypeTimerName;

        public bool IsExoShapeSupported { get; } = true;
        public bool IsExoMaskSupported { get; } = false;

        public IShapeParameter CreateShapeParameter(YukkuriMovieMaker.Project.SharedDataStore store)
        {
            return new YukkuriMovieMaker.Project.Items.TimerShapeParameter(store);
        }
    }
}
