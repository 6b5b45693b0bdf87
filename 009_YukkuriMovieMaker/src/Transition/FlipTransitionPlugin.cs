/*
 * Registers the flip transition under a localized name in the slide group, with order value 270.
 * It creates a fresh FlipTransitionParameter each time one is requested.
 */
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    class FlipTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.FlipTransitionPluginName;

        public string DefaultGroupName => Texts.TransitionGroupSlideName;

        public int DefaultOrder => 270;

        public ITransitionParameter CreateTransitionParameter()
        {
            return new FlipTransitionParameter();
        }
    }
}
