/*
 * Registers the PSD shape type: it reports no exo shape or mask support and creates a
 * PsdShapeParameter bound to the given shared data.
 */
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    public class PsdShapePlugin : IShapePlugin
    {
        public bool IsExoShapeSupported => false;

        public bool IsExoMaskSupported => false;

        public string Name => Texts.PsdShapePluginName;

        public IShapeParameter CreateShapeParameter(SharedDataStore sharedData) => new PsdShapeParameter(sharedData);
    }
}
