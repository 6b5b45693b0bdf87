using Vortice;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Brush;

namespace YukkuriMovieMaker.Brush
{
    /// <summary>
    /// The item description plus the bounds of the area the brush fills.
    /// </summary>
    public class BrushSourceDescription(TimelineItemSourceDescription timelineItemSourceDescription, RawRectF bounds)
    {
        public TimelineItemSourceDescription TimelineItemSourceDescription { get; } = timelineItemSourceDescription;
        public RawRectF Bounds { get; } = bounds;
    }

    /// <summary>
    /// A brush source that is updated with the bounds it fills; without bounds it fills the screen.
    /// </summary>
    public interface IBrushSource2 : IBrushSource
    {
        bool Update(BrushSourceDescription desc);

        bool IBrushSource.Update(TimelineItemSourceDescription desc)
        {
            var w = desc.ScreenSize.Width / 2f;
            var h = desc.ScreenSize.Height / 2f;
            return Update(new BrushSourceDescription(desc, new RawRectF(-w, -h, w, h)));
        }
    }
}
