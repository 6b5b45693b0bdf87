/*
 * Cuts away part of the input through a rotated, positioned and optionally blurred mask. A flood
 * image feeds the custom mask source. A 2D transform rotates and moves the mask, and a Gaussian
 * blur softens it. The blurred mask becomes input 1 of an alpha-mask effect whose input 0 is the
 * image. Update reads the animated values for the current frame and writes each property only when
 * its value differs from the previous call.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;
using System.Numerics;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal class CropByAngleEffect : VideoEffectProcessorBase
    {
        private readonly Project.Effects.CropByAngleEffect item;

        /// <summary>
        /// Values from the previous Update, compared with the new ones to skip redundant property
        /// writes.
        /// </summary>
        private bool isFirst;
        private double x;
        private double y;
        private double angle;
        private double blur;
        private double width;
        private AffineTransform2DInterpolationMode interpolation;

        private Flood? floodEffect;
        private CropByAngleMaskSource? maskSource;
        private AffineTransform2D? transformEffect;
        private GaussianBlur? blurEffect;
        private AlphaMask? maskEffect;

        public CropByAngleEffect(IGraphicsDevicesAndContext devices, Project.Effects.CropByAngleEffect item) : base(devices)
        {
            this.item = item;
            this.isFirst = true;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            if(IsPassThroughEffect)
            {
                return effectDescription.DrawDescription;
            }

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var x = item.X.GetValue(frame, length, fps);
            var y = item.Y.GetValue(frame, length, fps);
            var angle = item.Angle.GetValue(frame, length, fps);
            var blur = item.Blur.GetValue(frame, length, fps);
            var width = item.Width.GetValue(frame, length, fps);
            var tmod = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

            // Degrees become radians, so 90 gives π/2. The rotation is applied about the origin
            // first, then the translation by X and Y.
            if (isFirst || this.x != x || this.y != y || this.angle != angle || this.interpolation != tmod)
            {
                transformEffect!.TransformMatrix = Matrix3x2.CreateRotation(MathF.PI * (float)angle / 180f) * Matrix3x2.CreateTranslation((float)x, (float)y);
                transformEffect.InterPolationMode = tmod;
            }
            if (isFirst || this.blur != blur)
            {
                blurEffect!.StandardDeviation = (float)blur;
            }
            if (isFirst || this.width != width)
            {
                maskSource!.Width = (float)width;
            }

            // Stored after the writes so the next call compares against what the effects now hold.
            isFirst = false;
            this.x = x;
            this.y = y;
            this.angle = angle;
            this.blur = blur;
            this.width = width;
            this.interpolation = tmod;

            return effectDescription.DrawDescription;
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            // If the custom mask source is not enabled, it is disposed and null is returned, so
            // there is no output.
            maskSource = new CropByAngleMaskSource(devices);
            if(!maskSource.IsEnabled)
            {
                maskSource.Dispose();
                maskSource = null;
                return null;
            }
            disposer.Collect(maskSource);
            floodEffect = new Flood(devices.DeviceContext);
            disposer.Collect(floodEffect);
            transformEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(transformEffect);
            blurEffect = new GaussianBlur(devices.DeviceContext)
            {
                Optimization = GaussianBlurOptimization.Quality
            };
            disposer.Collect(blurEffect);
            maskEffect = new AlphaMask(devices.DeviceContext);
            disposer.Collect(maskEffect);

            // Intermediate output handles are released right after wiring; only the final
            // alpha-mask output is kept by disposer.
            using (var fo = floodEffect.Output)
                maskSource.SetInput(0, fo, true);
            using (var mso = maskSource.Output)
                transformEffect.SetInput(0, mso, true);
            using (var tfo = transformEffect.Output)
                blurEffect.SetInput(0, tfo, true);
            using (var bo = blurEffect.Output)
                maskEffect.SetInput(1, bo, true);
            var output = maskEffect.Output;
            disposer.Collect(output);
            return output;
        }

        /// <summary>
        /// Both alpha-mask inputs are cleared: the image in slot 0 and the blurred mask in slot 1.
        /// </summary>
        protected override void ClearEffectChain()
        {
            maskSource?.SetInput(0, null, true);
            transformEffect?.SetInput(0, null, true);
            blurEffect?.SetInput(0, null, true);
            maskEffect?.SetInput(0, null, true);
            maskEffect?.SetInput(1, null, true);
        }

        /// <summary>
        /// The image enters only the alpha-mask; the mask path stays as wired at creation.
        /// </summary>
        protected override void setInput(ID2D1Image input)
        {
            maskEffect?.SetInput(0, input, true);
        }
    }
}
