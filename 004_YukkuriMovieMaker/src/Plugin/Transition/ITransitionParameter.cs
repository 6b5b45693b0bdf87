/*
 * Animatable transition settings that build a transition source on given devices from the image
 * before and the image after.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Plugin.Transition;

public interface ITransitionParameter : IAnimatable
{
    ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, Vortice.Direct2D1.ID2D1Image before, Vortice.Direct2D1.ID2D1Image after);
}
