/*
 * Trims set amounts off each side of the input and can shift the remaining area back to the
 * center. A Crop effect feeds a 2D transform whose output is returned. Update turns the per-frame
 * side amounts into a crop rectangle in the input's local bounds. It rewrites the effect
 * properties only when the rectangle, the centering flag or the interpolation mode has changed.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Project.Effects;
using System.Numerics;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class CropEffect : VideoEffectProcessorBase
    {
        private readonly ID2D1DeviceContext deviceContext;
        private readonly Project.Effects.CropEffect item;

        private bool isFirstUpdate;
        private Vector4 rect;
        private bool centering;
        private Crop? cropEffect;
        private AffineTransform2D? centeringEffect;

        private AffineTransform2DInterpolationMode interpolationMode;

        public CropEffect(IGraphicsDevicesAndContext devices, Project.Effects.CropEffect cropEffect) : base(devices)
        {
            deviceContext = devices.DeviceContext;
            item = cropEffect;
            isFirstUpdate = true;
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            cropEffect = new Crop(devices.DeviceContext);
            disposer.Collect(cropEffect);
            centeringEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centeringEffect);
            using (var co = cropEffect.Output)
                centeringEffect.SetInput(0, co, true);
            var output = centeringEffect.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image input)
        {
            cropEffect?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            cropEffect?.SetInput(0, null, true);
            centeringEffect?.SetInput(0, null, true);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            // Bounds are read on every call, so the rectangle follows changes in the input's size.
            var imageBounds = deviceContext.GetImageLocalBounds(input!);

            float top = (float)item.Top.GetValue(frame, length, fps);
            float bottom = (float)item.Bottom.GetValue(frame, length, fps);
            float left = (float)item.Left.GetValue(frame, length, fps);
            float right = (float)item.Right.GetValue(frame, length, fps);
            bool centering = item.IsCentering;
            var tmod = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

            // When the two amounts exceed the height, the crop collapses onto the bottom edge. For
            // example, with height 100, top 70 and bottom 50 become top 100 and bottom 0, giving a
            // zero-height rectangle. Left and right are treated the same way.
            if (top + bottom > imageBounds.Bottom - imageBounds.Top)
            {
                top = imageBounds.Bottom - imageBounds.Top;
                bottom = 0;
            }
            if (left + right > imageBounds.Right - imageBounds.Left)
            {
                left = imageBounds.Right - imageBounds.Left;
                right = 0;
            }
            // Rectangle given as left, top, right and bottom in the input's local coordinates.
            var rect = new Vector4(imageBounds.Left + left, imageBounds.Top + top, imageBounds.Right - right, imageBounds.Bottom - bottom);

            if (isFirstUpdate || this.rect != rect || this.centering != centering)
            {
                cropEffect!.Rectangle = rect;
                // Centering shifts by half the difference of opposite cuts. For example, left 40
                // and right 0 move the result 20 pixels left, back around the original center.
                centeringEffect!.TransformMatrix = centering ? Matrix3x2.CreateTranslation(-left / 2 + right / 2, -top / 2 + bottom / 2) : Matrix3x2.Identity;
            }

            if (isFirstUpdate || interpolationMode != tmod)
            {
                centeringEffect!.InterPolationMode = tmod;
            }

            // Stored after the writes so the next call only changes what differs.
            isFirstUpdate = false;
            this.rect = rect;
            this.centering = centering;
            this.interpolationMode = tmod;

            return effectDescription.DrawDescription;
        }
    }
}
