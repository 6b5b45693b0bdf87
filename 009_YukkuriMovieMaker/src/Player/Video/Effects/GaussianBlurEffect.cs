/*
 * Blurs a clip with a Direct2D GaussianBlur effect whose strength and border handling follow the
 * project item. CreateEffect creates the effect and returns its output, and setInput connects the
 * clip image to it. Update evaluates the animated blur for the current frame and changes effect
 * properties only when a value differs from the one cached from the previous call, or on the first
 * call.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class GaussianBlurEffect : VideoEffectProcessorBase
    {
        Project.Effects.GaussianBlurEffect item;
        bool isFirstUpdate;
        double blur;
        bool isHardBorderMode;
        GaussianBlur gaussianBlurEffect;

        public GaussianBlurEffect(IGraphicsDevicesAndContext devices, Project.Effects.GaussianBlurEffect item)
            : base(devices)
        {
            this.item = item;
            isFirstUpdate = true;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            gaussianBlurEffect = new GaussianBlur(devices.DeviceContext);
            disposer.Collect(gaussianBlurEffect);

            var output = gaussianBlurEffect.Output;
            disposer.Collect(output);

            return output;
        }

        protected override void setInput(ID2D1Image input)
        {
            gaussianBlurEffect?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var blur = item.Blur.GetValue(frame, length, fps);

            if (isFirstUpdate || this.blur != blur)
            {
                // Property index 0 of the Direct2D Gaussian blur is its standard deviation, so the
                // blur value is written there as a float.
                gaussianBlurEffect.SetValue(0, (float)blur);
            }

            if (isFirstUpdate)
            {
                // Quality optimization does not depend on the item, so it is set once on the first
                // update and never changed afterwards.
                gaussianBlurEffect.Optimization = GaussianBlurOptimization.Quality;
            }

            if (isFirstUpdate || isHardBorderMode != item.IsHardBorderMode)
            {
                // Hard border mode keeps the blurred result within the input's bounds, while Soft
                // lets the blur spread softly past the edges.
                gaussianBlurEffect.BorderMode = item.IsHardBorderMode ? BorderMode.Hard : BorderMode.Soft;
            }

            isFirstUpdate = false;

            this.blur = blur;
            // The border flag is cached as it was read here, and the next call compares it with
            // the item's current setting.
            this.isHardBorderMode = item.IsHardBorderMode;

            return effectDescription.DrawDescription;
        }
    }
}
