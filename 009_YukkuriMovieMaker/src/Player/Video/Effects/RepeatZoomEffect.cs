/*
 * Scales the drawing's zoom part of the way towards a target factor and back, using a repeat rate.
 * Only the draw description changes, and no image effect is built, so the base class passes the
 * input image through untouched.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Zooms towards Zoom times ZoomX / ZoomY percent and back, one way per span.
    /// </summary>
    class RepeatZoomEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RepeatZoomEffect item;

        public RepeatZoomEffect(IGraphicsDevicesAndContext devices, Project.Effects.RepeatZoomEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;
            // The rate is used as a blend weight between no zoom and the full target. At 0 each
            // axis stays at 1, and at 1 it reaches Zoom × ZoomX (or ZoomY).
            var rate = RandomRepeatEffectHelper.GetRepeat(effectDescription, item.Span.GetValue(frame, length, fps), item.EasingType, item.EasingMode, item.IsCentering);
            var zoom = item.Zoom.GetValue(frame, length, fps) / 100;
            // Worked example: Zoom 200 and ZoomX 100 give 2 × 100 / 100 − 1 = 1. With a rate of
            // 0.5 that becomes 1 + 1 × 0.5 = 1.5. Math.Max stops a strong shrink from going below
            // zero and mirroring the picture.
            var zoomX = (float)Math.Max(0, 1 + (zoom * item.ZoomX.GetValue(frame, length, fps) / 100 - 1) * rate);
            var zoomY = (float)Math.Max(0, 1 + (zoom * item.ZoomY.GetValue(frame, length, fps) / 100 - 1) * rate);
            // The factors multiply the existing zoom, so effects earlier in the chain are kept.
            return desc with { Zoom = desc.Zoom * new Vector2(zoomX, zoomY) };
        }

        protected override void ClearEffectChain()
        {
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            // Returning null marks this processor as pass-through in the base class.
            return null;
        }

        protected override void setInput(ID2D1Image? input)
        {
        }
    }
}
