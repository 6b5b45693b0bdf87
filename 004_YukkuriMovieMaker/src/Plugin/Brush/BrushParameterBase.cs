/*
 * Base for brush parameters: animatable settings that each subclass turns into a brush source for
 * a given device.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Plugin.Brush
{
    public abstract class BrushParameterBase : Animatable, IBrushParameter
    {
        public abstract IBrushSource CreateBrush(IGraphicsDevicesAndContext devices);
    }
}
