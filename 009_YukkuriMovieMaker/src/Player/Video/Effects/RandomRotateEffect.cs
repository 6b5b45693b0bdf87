using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Rotates by a random angle of up to X, Y, Z degrees, drawn anew every span.
    /// </summary>
    class RandomRotateEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RandomRotateEffect item;

        public RandomRotateEffect(IGraphicsDevicesAndContext devices, Project.Effects.RandomRotateEffect item) : base(devices)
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
            var rotation = new Vector3(
                (float)(RandomRepeatEffectHelper.GetRandom(effectDescription, span, 0) * item.X.GetValue(frame, length, fps)),
                (float)(RandomRepeatEffectHelper.GetRandom(effectDescription, span, 1) * item.Y.GetValue(frame, length, fps)),
                (float)(RandomRepeatEffectHelper.GetRandom(effectDescription, span, 2) * item.Z.GetValue(frame, length, fps)));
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
