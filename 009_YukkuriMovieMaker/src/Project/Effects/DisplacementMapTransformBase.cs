/*
 * Abstract animatable base; each subclass reports the x and y scale and the center point of a
 * displacement map transform for a given item description.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;

namespace YukkuriMovieMaker.Project.Effects
{
    abstract class DisplacementMapTransformBase : Animatable
    {
        public abstract void GetParameterValue(TimelineItemSourceDescription desc, out float xScale, out float yScale, out float centerX, out float centerY);
    }
}
