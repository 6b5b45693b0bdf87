/*
 * Shears the image through a Direct2D 2D affine transform. CreateEffect makes the single transform
 * and returns its output, and setInput feeds it the image. Update rebuilds the skew matrix from
 * the current angles and centre each frame, writing it to the effect only when it differs from the
 * previous one.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Shears the image by AngleX / AngleY degrees about the chosen centre.
    /// </summary>
    class SkewEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.SkewEffect item;
        AffineTransform2D? transform;
        bool isFirst = true;
        /// <summary>
        /// The last matrix given to the transform, compared each frame to avoid resetting it.
        /// </summary>
        Matrix3x2 matrix;

        public SkewEffect(IGraphicsDevicesAndContext devices, Project.Effects.SkewEffect item) : base(devices)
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
            // There is only one effect to unhook, and the base SetInput does that.
            SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            // The centre can depend on the input's bounds, so the matrix is recomputed every
            // frame, even when the angles stay fixed.
            var matrix = SkewMatrixHelper.Create(item.AngleX.GetValue(frame, length, fps), item.AngleY.GetValue(frame, length, fps), item.CenterPoint, item.CenterX.GetValue(frame, length, fps), item.CenterY.GetValue(frame, length, fps), devices.DeviceContext, input);
            if (isFirst || this.matrix != matrix)
                transform!.TransformMatrix = matrix;
            isFirst = false;
            this.matrix = matrix;
            // The skew happens in the image graph, so the placement passes through unchanged.
            return effectDescription.DrawDescription;
        }
    }
}
