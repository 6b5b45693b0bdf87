/*
 * Builds a single AffineTransform2D in CreateEffect as this processor's output. Update then writes
 * a shear into it, with the angles set by GetRepeat's eased rate times AngleX and AngleY. The
 * effect and its output are handed to the base disposer, and Update needs CreateEffect to have run
 * first.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Shears back and forth by AngleX / AngleY degrees, one way per span.
    /// </summary>
    class RepeatSkewEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RepeatSkewEffect item;
        /// <summary>
        /// Null until CreateEffect runs, which is why setInput uses ?.
        /// </summary>
        AffineTransform2D? transform;
        /// <summary>
        /// Forces the first write even when the new matrix equals the default value of the matrix
        /// field.
        /// </summary>
        bool isFirst = true;
        Matrix3x2 matrix;

        public RepeatSkewEffect(IGraphicsDevicesAndContext devices, Project.Effects.RepeatSkewEffect item) : base(devices)
        {
            this.item = item;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            transform = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(transform);
            var output = transform.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            transform?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            // Detaches the current input through the public SetInput.
            SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            // A span of zero or less gives rate 0, so there is no shear.
            var rate = RandomRepeatEffectHelper.GetRepeat(effectDescription, item.Span.GetValue(frame, length, fps), item.EasingType, item.EasingMode, item.IsCentering);
            var matrix = SkewMatrixHelper.Create(rate * item.AngleX.GetValue(frame, length, fps), rate * item.AngleY.GetValue(frame, length, fps), item.CenterPoint, item.CenterX.GetValue(frame, length, fps), item.CenterY.GetValue(frame, length, fps), devices.DeviceContext, input);
            // While the rate moves, the matrix differs almost every frame. The write is skipped
            // only when the rate and settings stay the same, as when the span is zero.
            if (isFirst || this.matrix != matrix)
                transform!.TransformMatrix = matrix;
            isFirst = false;
            this.matrix = matrix;
            return effectDescription.DrawDescription;
        }
    }
}
