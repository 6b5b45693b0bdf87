/*
 * Registers the cube rotation in the slide group at sort order 260, and creates a new parameter
 * object each time one is requested.
 */
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    class CubeRotationTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.CubeRotationTransitionPluginName;

        public string DefaultGroupName => Texts.TransitionGroupSlideName;

        public int DefaultOrder => 260;

        public ITransitionParameter CreateTransitionParameter()
            => new CubeRotationTransitionParameter();
    }
}
