/*
 * Picks one of two images for each frame: Update shows the before image for the first half of the
 * item and the after image from the midpoint on.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    internal class SwitchTransitionSource(ID2D1Image before, ID2D1Image after) : ITransitionSource
    {
        private readonly ID2D1Image before = before;
        private readonly ID2D1Image after = after;

        public ID2D1Image Output { get; private set; }

        public void Update(TimelineItemSourceDescription desc)
        {
            // The division is in double, so for a 5-frame item frames 0–2 show before (2 < 2.5)
            // and frames 3–4 show after.
            Output = desc.ItemPosition.Frame < desc.ItemDuration.Frame / 2d ? before : after;
        }

        public void Dispose()
        {

        }
    }
}
