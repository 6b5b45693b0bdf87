/*
 * Registers the swap transition in the slide group at order 240, and returns a new parameter
 * object on each request.
 */
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    class SwapTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.SwapTransitionPluginName;

        public string DefaultGroupName => Texts.TransitionGroupSlideName;

        public int DefaultOrder => 240;

        public ITransitionParameter CreateTransitionParameter() => new SwapTransitionParameter();
    }
}
