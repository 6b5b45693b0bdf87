/*
 * Registers the color fade with the transition plugin list under the basic group at sort order
 * 150, and creates a fresh parameter object on each request.
 */
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    class ColorFadeTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.ColorFadeTransitionPluginName;

        public string DefaultGroupName => Texts.TransitionGroupBasicName;

        public int DefaultOrder => 150;

        public ITransitionParameter CreateTransitionParameter()
            => new ColorFadeTransitionParameter();
    }
}
