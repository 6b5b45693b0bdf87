/*
 * Turns an item by angles that start at ValueX, ValueY and ValueZ degrees at the item's edge and
 * ease to none outside the in/out windows, added to the item's own rotation.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Comes in from, and goes out to, a rotation of ValueX, ValueY, ValueZ degrees (only Z unless 3D).
    /// </summary>
    class InOutRotateEffect : InOutEffectBase<Project.Effects.InOutRotateEffect>
    {
        public InOutRotateEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutRotateEffect item) : base(devices, item)
        {
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var desc = effectDescription.DrawDescription;
            var rate = GetEasingValue(effectDescription, 1, 0);
            // Without Is3D the X and Y values are ignored and only the flat turn about Z is
            // applied; rate 0.25 with ValueZ 360 adds 90.
            var rotation = item.Is3D
                ? new Vector3((float)(item.ValueX * rate), (float)(item.ValueY * rate), (float)(item.ValueZ * rate))
                : new Vector3(0, 0, (float)(item.ValueZ * rate));
            // Added, not set, so rotation from earlier is kept.
            return desc with { Rotation = desc.Rotation + rotation };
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
