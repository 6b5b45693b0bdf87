/*
 * Shifts an item's draw position by an offset that starts at (Value, Value2, Value3) at the item's
 * edge and eases to zero outside the in/out windows; it adds nothing to the Direct2D chain.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Comes in from, and goes out to, an offset of Value, Value2, Value3 (X, Y, Z).
    /// </summary>
    class InOutMoveEffect : InOutEffectBase<Project.Effects.InOutMoveEffect>
    {
        public InOutMoveEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutMoveEffect item) : base(devices, item)
        {
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var desc = effectDescription.DrawDescription;
            // rate runs from 1 at the edge to 0, so one factor scales all three axes alike; rate
            // 0.5 with Value 200 moves X by 100.
            var rate = GetEasingValue(effectDescription, 1, 0);
            var offset = new Vector3((float)(item.Value * rate), (float)(item.Value2 * rate), (float)(item.Value3 * rate));
            // Added to the existing Draw, so the item's own position is kept.
            return desc with { Draw = desc.Draw + offset };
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
