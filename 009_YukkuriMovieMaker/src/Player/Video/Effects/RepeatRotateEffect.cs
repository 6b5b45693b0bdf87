using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Rotates back and forth by X, Y, Z degrees, one way per span.
    /// </summary>
    class RepeatRotateEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RepeatRotateEffect item;

        public RepeatRotateEffect(IGraphicsDevicesAndContext devices, Project.Effects.RepeatRotateEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;
            var rate = RandomRepeatEffectHelper.GetRepeat(effectDescription, item.Span.GetValue(frame, length, fps), item.EasingType, item.EasingMode, item.IsCentering);
            var rotation = new Vector3((float)(rate * item.X.GetValue(frame, length, fps)), (float)(rate * item.Y.GetValue(frame, length, fps)), (float)(rate * item.Z.GetValue(frame, length, fps)));
            // As in the in/out rotation, X and Y turn the picture only in 3D, else it turns about
            // Z alone.
            if (!item.Is3D)
                rotation = new Vector3(0, 0, rotation.Z);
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
