/*
 * Scales an item from a zoom of Value percent at its edge to its own size outside the in/out
 * windows, multiplying into the existing zoom.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Comes in from, and goes out to, a zoom of Value percent (weighted per axis by X and Y percent).
    /// </summary>
    class InOutZoomEffect : InOutEffectBase<Project.Effects.InOutZoomEffect>
    {
        public InOutZoomEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutZoomEffect item) : base(devices, item)
        {
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var desc = effectDescription.DrawDescription;
            var start = item.Value / 100;
            // The X percent weights how much of the zoom change reaches X: Value 0 with X 50
            // starts X at 0.5, X 0 leaves it at 1; negative results are held at 0.
            var zoomX = (float)Math.Max(0, GetEasingValue(effectDescription, 1 + (start - 1) * item.X / 100, 1));
            // Same for Y with the Y percent.
            var zoomY = (float)Math.Max(0, GetEasingValue(effectDescription, 1 + (start - 1) * item.Y / 100, 1));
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
