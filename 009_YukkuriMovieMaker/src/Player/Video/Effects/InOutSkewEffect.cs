/*
 * Shears an item with a Direct2D affine transform whose angles start at AngleX and AngleY at the
 * item's edge and ease to zero outside the in/out windows. SkewMatrixHelper builds the matrix from
 * those angles, the chosen centre and the input image, and Update writes it to the effect only
 * when it differs from the last one.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Comes in from, and goes out to, a shear of AngleX / AngleY degrees.
    /// </summary>
    class InOutSkewEffect : InOutEffectBase<Project.Effects.InOutSkewEffect>
    {

        AffineTransform2D? transform;
        /// <summary>
        /// Makes the first Update write the matrix even if it equals the default of the matrix
        /// field.
        /// </summary>
        bool isFirst = true;
        Matrix3x2 matrix;

        public InOutSkewEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutSkewEffect item) : base(devices, item)
        {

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
            SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            // Rate 1 at the edge gives the full angles, 0 gives no shear.
            var rate = GetEasingValue(effectDescription, 1, 0);
            var matrix = SkewMatrixHelper.Create(rate * item.AngleX, rate * item.AngleY, item.CenterPoint, item.CenterX, item.CenterY, devices.DeviceContext, input);
            // An unchanged matrix is not written again.
            if (isFirst || this.matrix != matrix)
                transform!.TransformMatrix = matrix;
            isFirst = false;
            this.matrix = matrix;
            // The shear is applied to the image itself, so the draw description passes through.
            return effectDescription.DrawDescription;
        }
    }
}
