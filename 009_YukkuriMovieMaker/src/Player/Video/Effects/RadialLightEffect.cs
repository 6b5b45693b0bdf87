/*
 * Builds a light-ray glow. The input image is radially blurred, passed through a bloom threshold,
 * added back onto the unblurred input by a Plus composite, and cropped. CreateEffect wires this
 * chain once with a fixed blur amount and returns the crop output. setInput feeds the same
 * upstream image to the blur and to composite input 0. Update turns the item's strength into a
 * threshold and a crop rectangle and forwards the center and hard-border setting to the blur,
 * writing each value only when it has changed. ClearEffectChain unlinks every input, internal ones
 * included.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;


namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class RadialLightEffect : VideoEffectProcessorBase
    {
        YukkuriMovieMaker.Project.Effects.RadialLightEffect Item;
        /// <summary>
        /// Kept so Update can query image bounds on the device context.
        /// </summary>
        readonly Commons.IGraphicsDevicesAndContext devices;

        bool isFirst;
        double value;
        double x, y;
        bool isHardBorder;
        Vector4 outputBounds;

        Vortice.Direct2D1.Effects.Crop cropEffect = null!;
        CustomEffects.RadialBlur blurEffect = null!;
        CustomEffects.BloomThreshold thresholdEffect = null!;
        Vortice.Direct2D1.Effects.Composite compositeEffect = null!;
        /// <summary>
        /// Kept as a field because Update measures its bounds to size the crop.
        /// </summary>
        ID2D1Image blurOutput = null!;

        public RadialLightEffect(Commons.IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.RadialLightEffect item) : base(devices)
        {
            this.Item = item;
            this.devices = devices;
            isFirst = true;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            if (IsPassThroughEffect) return effectDescription.DrawDescription;
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            // The strength is divided by 100, so a setting of 50 becomes 0.5 for the threshold and
            // crop math below.
            var valueValue = Item.Value.GetValue(frame, length, fps) / 100;
            var xValue = Item.X.GetValue(frame, length, fps);
            var yValue = Item.Y.GetValue(frame, length, fps);
            var isHardBorderValue = Item.IsHardBorderMode;

            // The crop blends from the input's bounds toward the blurred output's bounds by the
            // square of the strength. With strength 0.5 the factor is 0.25, so a local left of 0
            // and a blurred left of -100 give a crop left of -25. A strength of 0 crops to the
            // input's bounds.
            var localBound = devices.DeviceContext.GetImageLocalBounds(input);
            var outputBound = devices.DeviceContext.GetImageLocalBounds(blurOutput);
            var newOutputBounds = new Vector4(
                    localBound.Left + (outputBound.Left - localBound.Left) * (float)valueValue * (float)valueValue,
                    localBound.Top + (outputBound.Top - localBound.Top) * (float)valueValue * (float)valueValue,
                    localBound.Right + (outputBound.Right - localBound.Right) * (float)valueValue * (float)valueValue,
                    localBound.Bottom + (outputBound.Bottom - localBound.Bottom) * (float)valueValue * (float)valueValue);

            if (isFirst || this.x != xValue)
            {
                blurEffect.X = (float)xValue;
            }
            if (isFirst || this.y != yValue)
            {
                blurEffect.Y = (float)yValue;
            }
            if (isFirst || this.isHardBorder != isHardBorderValue)
            {
                blurEffect.IsHardBorder = isHardBorderValue;
            }
            if (isFirst || this.value != valueValue)
            {
                // The threshold moves opposite to the strength, so a strength of 0.8 writes 0.2.
                thresholdEffect.Value = (float)(1.0 - valueValue);
            }
            // The four edges are compared as one Vector4, so a move of any edge rewrites the crop
            // rectangle.
            if (isFirst || !this.outputBounds.Equals(newOutputBounds))
            {
                cropEffect.Rectangle = newOutputBounds;
            }
            isFirst = false;
            this.value = valueValue;
            this.x = xValue;
            this.y = yValue;
            this.isHardBorder = isHardBorderValue;
            this.outputBounds = newOutputBounds;

            return effectDescription.DrawDescription;
        }

        protected override ID2D1Image CreateEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            blurEffect = new CustomEffects.RadialBlur(devices);
            // Without an enabled radial blur none of the chain is built and null is returned, and
            // setInput and ClearEffectChain skip the null members.
            if (!blurEffect.IsEnabled)
            {
                blurEffect.Dispose();
                blurEffect = null!;
                return null!;
            }

            disposer.Collect(blurEffect);

            thresholdEffect = new CustomEffects.BloomThreshold(devices);
            disposer.Collect(thresholdEffect);

            compositeEffect = new Vortice.Direct2D1.Effects.Composite(devices.DeviceContext)
            {
                InputCount = 2,
                Mode = Vortice.Direct2D1.CompositeMode.Plus
            };

            disposer.Collect(compositeEffect);

            cropEffect = new Vortice.Direct2D1.Effects.Crop(devices.DeviceContext);
            disposer.Collect(cropEffect);


            blurOutput = blurEffect.Output;
            disposer.Collect(blurOutput);
            thresholdEffect.SetInput(0, blurOutput, true);
            // Only the local reference to the threshold output is disposed here; the composite
            // keeps it as input 1, and the crop likewise keeps the composite output below.
            using (var thresholdOutput = thresholdEffect.Output)
            {
                
                compositeEffect.SetInput(1, thresholdOutput, true);
            }
            using (var compositeOutput = compositeEffect.Output)
            {
                cropEffect.SetInput(0, compositeOutput, true);
            }

            // The blur amount is set only here; Update changes the center and border mode but
            // never the amount.
            blurEffect.Blur = 75;


            var output = cropEffect.Output;
            disposer.Collect(output);

            return output;
        }

        protected override void setInput(ID2D1Image input)
        {
            if(blurEffect != null)
                blurEffect.SetInput(0, input, true);
            if (compositeEffect != null)
                compositeEffect.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            if (blurEffect != null)
                blurEffect.SetInput(0, null, true);
            if (thresholdEffect != null)
                thresholdEffect.SetInput(0, null, true);
            if (compositeEffect != null)
            {
                compositeEffect.SetInput(0, null, true);
                compositeEffect.SetInput(1, null, true);
            }
            if (cropEffect != null)
                cropEffect.SetInput(0, null, true);
        }
    }
}
