/*
 * Base for animatable transition settings. Each subclass builds a transition source from the
 * before and after Direct2D images on a given graphics device.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Plugin.Transition
{
    public abstract class TransitionParameterBase : Animatable, ITransitionParameter
    {
        public abstract ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after);
    }
}
