/*
 * Unlike the position-only Random processors, this one changes pixels. CreateEffect builds a
 * single AffineTransform2D whose output is the processor's image, setInput feeds it, and Update
 * writes a shear matrix into it. Both the effect and its output are handed to the base disposer.
 * Update dereferences transform, so CreateEffect must have run first.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Shears by a random angle of up to AngleX / AngleY degrees, drawn anew every span.
    /// </summary>
    class RandomSkewEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RandomSkewEffect item;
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

        public RandomSkewEffect(IGraphicsDevicesAndContext devices, Project.Effects.RandomSkewEffect item) : base(devices)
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
            var span = item.Span.GetValue(frame, length, fps);
            // Channels 0 and 1 give the two angles independent draws, both held constant within
            // one span.
            var angleX = RandomRepeatEffectHelper.GetRandom(effectDescription, span, 0) * item.AngleX.GetValue(frame, length, fps);
            var angleY = RandomRepeatEffectHelper.GetRandom(effectDescription, span, 1) * item.AngleY.GetValue(frame, length, fps);
            var matrix = SkewMatrixHelper.Create(angleX, angleY, item.CenterPoint, item.CenterX.GetValue(frame, length, fps), item.CenterY.GetValue(frame, length, fps), devices.DeviceContext, input);
            // The matrix is written only when it changes. Within a span, with unchanged settings,
            // the angles repeat, so those frames skip the write.
            if (isFirst || this.matrix != matrix)
                transform!.TransformMatrix = matrix;
            isFirst = false;
            this.matrix = matrix;
            return effectDescription.DrawDescription;
        }
    }
}
