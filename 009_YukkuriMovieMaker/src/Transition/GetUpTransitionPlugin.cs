/*
 * Registers the get-up transition under a localized name in the door group, with order value 320.
 * It creates a new GetUpTransitionParameter for each request.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    class GetUpTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.GetUpTransitionPluginName;

        public string DefaultGroupName => Texts.TransitionGroupDoorName;

        public int DefaultOrder => 320;

        public ITransitionParameter CreateTransitionParameter()
        {
            return new GetUpTransitionParameter();
        }
    }
}
