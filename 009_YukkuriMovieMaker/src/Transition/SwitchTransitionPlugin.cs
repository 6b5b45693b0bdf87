/*
 * Defines the switch transition, which has no settings. Its parameter lists no animatable values
 * and creates a SwitchTransitionSource from the two images alone, ignoring the graphics devices.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    internal class SwitchTransitionParameter : TransitionParameterBase
    {
        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after)
        {
            return new SwitchTransitionSource(before, after);
        }

        /// <summary>
        /// Empty, since this transition has nothing that varies over time.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
    internal class SwitchTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.SwitchTransitionPluginName;

        public ITransitionParameter CreateTransitionParameter()
        {
            return new SwitchTransitionParameter();
        }
    }
}
