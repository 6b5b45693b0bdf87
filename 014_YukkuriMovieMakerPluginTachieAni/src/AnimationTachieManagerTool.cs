using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// Tool window of the parts manager, opened by the folder selector of a face.
    /// </summary>
    internal class AnimationTachieManagerTool : IToolPlugin
    {
        public Type ViewModelType => typeof(AnimationTachieManagerViewModel);

        public Type ViewType => typeof(AnimationTachieManager);

        public string Name => Texts.AnimationTachieManagerWindowTitle;
    }
}
