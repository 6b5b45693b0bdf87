/*
 * Slides an item from, or to, one full image width or height away on a chosen side, measured from
 * the input's local bounds times the current zoom. The shift is scaled by a rate that eases from 1
 * at the item's edge to 0 outside the in/out windows.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Comes in from, and goes out to, one image size away on the chosen side.
    /// </summary>
    class InOutMoveFromOutsideImageEffect : InOutEffectBase<Project.Effects.InOutMoveFromOutsideImageEffect>
    {
        public InOutMoveFromOutsideImageEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutMoveFromOutsideImageEffect item) : base(devices, item)
        {
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var desc = effectDescription.DrawDescription;
            // No input means no bounds, so the position is left unchanged.
            if (input is null)
                return desc;
            var b = devices.DeviceContext.GetImageLocalBounds(input);
            var z = desc.Zoom;
            // The distance is the zoomed size, not a position, so it does not depend on where the
            // item is; bounds 400 wide at zoom 0.5 with Left give -200 on X.
            var distance = item.Value switch
            {
                TopBottomLeftRight.Top => new Vector2(0, -(b.Bottom - b.Top) * z.Y),
                TopBottomLeftRight.Bottom => new Vector2(0, (b.Bottom - b.Top) * z.Y),
                TopBottomLeftRight.Left => new Vector2(-(b.Right - b.Left) * z.X, 0),
                _ => new Vector2((b.Right - b.Left) * z.X, 0),
            };
            var rate = (float)GetEasingValue(effectDescription, 1, 0);
            // Z is left untouched.
            return desc with { Draw = desc.Draw + new Vector3(distance * rate, 0) };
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
