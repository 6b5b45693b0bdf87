/*
 * Scales only through the Zoom of the returned DrawDescription, and the image hooks are empty. One
 * draw per span is shared by both axes, so ZoomX and ZoomY weight the same random amount instead
 * of drawing separately.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Zooms by a random amount of up to Zoom percent (weighted per axis by ZoomX/ZoomY), drawn anew every span.
    /// </summary>
    class RandomZoomEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RandomZoomEffect item;

        public RandomZoomEffect(IGraphicsDevicesAndContext devices, Project.Effects.RandomZoomEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;
            var span = item.Span.GetValue(frame, length, fps);
            // Example: a draw of -0.5 with Zoom 40 gives zoom = -0.2. Then ZoomX 100 scales X by
            // 0.8, and ZoomY 50 scales Y by 0.9.
            var zoom = RandomRepeatEffectHelper.GetRandom(effectDescription, span, 0) * item.Zoom.GetValue(frame, length, fps) / 100;
            // Math.Max keeps the factor at zero or above when large percentages make 1 + zoom
            // negative.
            var zoomX = (float)Math.Max(0, 1 + zoom * item.ZoomX.GetValue(frame, length, fps) / 100);
            var zoomY = (float)Math.Max(0, 1 + zoom * item.ZoomY.GetValue(frame, length, fps) / 100);
            return desc with { Zoom = desc.Zoom * new Vector2(zoomX, zoomY) };
        }

        protected override void ClearEffectChain()
        {
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            return null;
        }

        protected override void setInput(ID2D1Image? input)
        {
        }
    }
}
