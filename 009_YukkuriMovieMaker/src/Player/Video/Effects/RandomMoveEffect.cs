/*
 * Changes no pixels. Update only adds an offset to the Draw position in the returned
 * DrawDescription, so the effect hooks are empty. Each axis uses its own channel of GetRandom, so
 * X, Y and Z take independent values that all change at the same span boundaries.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Moves by a random offset of up to X, Y, Z, drawn anew every span.
    /// </summary>
    class RandomMoveEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RandomMoveEffect item;

        public RandomMoveEffect(IGraphicsDevicesAndContext devices, Project.Effects.RandomMoveEffect item) : base(devices)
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
            // Each axis gets a draw in -1..1 times its maximum. For example, X = 100 and a draw of
            // -0.25 shift Draw.X by -25 for the whole span.
            var offset = new Vector3(
                (float)(RandomRepeatEffectHelper.GetRandom(effectDescription, span, 0) * item.X.GetValue(frame, length, fps)),
                (float)(RandomRepeatEffectHelper.GetRandom(effectDescription, span, 1) * item.Y.GetValue(frame, length, fps)),
                (float)(RandomRepeatEffectHelper.GetRandom(effectDescription, span, 2) * item.Z.GetValue(frame, length, fps)));
            return desc with { Draw = desc.Draw + offset };
        }

        protected override void ClearEffectChain()
        {
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            // Returns null because the offset travels in the DrawDescription alone.
            return null;
        }

        protected override void setInput(ID2D1Image? input)
        {
        }
    }
}
