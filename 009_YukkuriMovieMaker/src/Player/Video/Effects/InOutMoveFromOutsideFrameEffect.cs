/*
 * Slides an item from, or to, just past a chosen edge of the screen. From the image's local
 * bounds, its zoom and its current draw position it works out the shift that puts the image's far
 * side on that screen edge. The shift is then scaled by a rate that eases from 1 at the item's
 * edge to 0 outside the in/out windows.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Comes in from, and goes out to, just outside the chosen side of the frame.
    /// </summary>
    class InOutMoveFromOutsideFrameEffect : InOutEffectBase<Project.Effects.InOutMoveFromOutsideFrameEffect>
    {
        public InOutMoveFromOutsideFrameEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutMoveFromOutsideFrameEffect item) : base(devices, item)
        {
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var desc = effectDescription.DrawDescription;
            // With no input image there are no bounds to measure, so the item is left in place.
            if (input is null)
                return desc;
            var b = devices.DeviceContext.GetImageLocalBounds(input);
            var w = effectDescription.ScreenSize.Width / 2f;
            var h = effectDescription.ScreenSize.Height / 2f;
            var z = desc.Zoom;
            // The screen edges lie at plus and minus half its size; for Top with h 540, bounds
            // bottom 100, zoom 1 and Draw.Y 0 the shift is -640, which puts the image's bottom at
            // -540, the top edge.
            var distance = item.Value switch
            {
                TopBottomLeftRight.Top => new Vector2(0, -h - b.Bottom * z.Y - desc.Draw.Y),
                TopBottomLeftRight.Bottom => new Vector2(0, h - b.Top * z.Y - desc.Draw.Y),
                TopBottomLeftRight.Left => new Vector2(-w - b.Right * z.X - desc.Draw.X, 0),
                _ => new Vector2(w - b.Left * z.X - desc.Draw.X, 0),
            };
            var rate = (float)GetEasingValue(effectDescription, 1, 0);
            // Only X and Y move; Z keeps its value.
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
