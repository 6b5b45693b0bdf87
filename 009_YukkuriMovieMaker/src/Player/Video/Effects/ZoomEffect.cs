/*
 * Multiplies the drawing's zoom per axis and optionally switches its scaling to nearest neighbour.
 * Only the draw description changes, so the base class passes the image through.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Multiplies the zoom by Zoom times ZoomX / ZoomY (percent); nearest neighbour when asked.
    /// </summary>
    class ZoomEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.ZoomEffect item;

        public ZoomEffect(IGraphicsDevicesAndContext devices, Project.Effects.ZoomEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;
            // Percent to a factor: Zoom 200 and ZoomX 50 give 2 × 50 / 100 = 1.0 on X, while ZoomY
            // 100 gives 2.0 on Y.
            var zoom = item.Zoom.GetValue(frame, length, fps) / 100;
            var zoomX = (float)(zoom * item.ZoomX.GetValue(frame, length, fps) / 100);
            var zoomY = (float)(zoom * item.ZoomY.GetValue(frame, length, fps) / 100);
            // The factors multiply any zoom set earlier, so stacked zoom effects compound: two at
            // 200% give 4×.
            return desc with
            {
                Zoom = desc.Zoom * new Vector2(zoomX, zoomY),
                ZoomInterpolationMode = item.IsNearestNeighbor ? InterpolationMode.NearestNeighbor : desc.ZoomInterpolationMode,
            };
        }

        protected override void ClearEffectChain()
        {
        }

        /// <summary>
        /// Only the draw description changes, so there is no image chain.
        /// </summary>
        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            // A null result makes the base class treat this processor as pass-through.
            return null;
        }

        protected override void setInput(ID2D1Image? input)
        {
        }
    }
}
