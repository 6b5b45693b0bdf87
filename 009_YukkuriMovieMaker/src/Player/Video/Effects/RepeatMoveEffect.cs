/*
 * Adds an offset to the Draw position of the DrawDescription and changes no pixels, so the effect
 * hooks are empty. GetRepeat turns the item's time into an eased rate of 0..1, or -0.5..0.5 when
 * centred. That one rate scales X, Y and Z, so all three axes move in step.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Moves back and forth by X, Y, Z, one way per span.
    /// </summary>
    class RepeatMoveEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RepeatMoveEffect item;

        public RepeatMoveEffect(IGraphicsDevicesAndContext devices, Project.Effects.RepeatMoveEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;
            // A span of zero or less makes the rate 0, which leaves the position unchanged.
            var rate = RandomRepeatEffectHelper.GetRepeat(effectDescription, item.Span.GetValue(frame, length, fps), item.EasingType, item.EasingMode, item.IsCentering);
            // Example: when centred, a rate of -0.5 with X = 200 moves Draw.X by -100.
            var offset = new Vector3((float)(rate * item.X.GetValue(frame, length, fps)), (float)(rate * item.Y.GetValue(frame, length, fps)), (float)(rate * item.Z.GetValue(frame, length, fps)));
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
