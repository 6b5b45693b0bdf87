/*
 * Draws a halftone-patterned outline around the source image, either behind the source or on its
 * own. The source is first outlined and blurred, then flattened to white and turned into a
 * halftone. It is then recoloured with the item's color and faded by opacity. The result goes to
 * input 0 of a composite whose input 1 is the untouched source. CreateEffect builds and wires this
 * chain once, and setInput attaches the source at both ends. Update sends animated parameters only
 * when they differ from the values cached on the previous call.
 */
using System.Windows;
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class HalfToneOutlineEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.HalfToneOutlineEffect item;

        /// <summary>
        /// Makes the first Update write every parameter, whatever the cached defaults hold.
        /// </summary>
        bool isFirstUpdate;

        /// <summary>
        /// Raw item values from the last Update, before the division by 100 that is applied to
        /// opacity, size and strength.
        /// </summary>
        double thickness;
        double blur;
        double opacity;
        double size;
        double distance;
        double strength;
        Color color;
        HalfToneLayout layout;
        bool isOutlineOnly;


        Outline? outlineEffect;
        GaussianBlur? blurEffect;
        Monocolorization? monocolorizationEffect;
        HalfTone? halfToneEffect;
        Monocolorization? afterMonocolorizationEffect;
        Opacity? opacityEffect;
        Composite? compositeEffect;

        public HalfToneOutlineEffect(IGraphicsDevicesAndContext devices, Project.Effects.HalfToneOutlineEffect item) : base(devices)
        {
            this.item = item;
            isFirstUpdate = true;
        }

        protected override Vortice.Direct2D1.ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            outlineEffect = new(devices);
            blurEffect = new(devices.DeviceContext);
            monocolorizationEffect = new(devices);
            halfToneEffect = new(devices);
            afterMonocolorizationEffect = new(devices);
            opacityEffect = new(devices.DeviceContext);
            compositeEffect = new(devices.DeviceContext);

            // Only the four custom effects have availability checks. If any of them is
            // unavailable, all seven effects are disposed, the fields are reset to null and null
            // is returned.
            if (!outlineEffect.IsEnabled || !monocolorizationEffect.IsEnabled || !halfToneEffect.IsEnabled || !afterMonocolorizationEffect.IsEnabled) {
                outlineEffect.Dispose();
                blurEffect.Dispose();
                monocolorizationEffect.Dispose();
                halfToneEffect.Dispose();
                afterMonocolorizationEffect.Dispose();
                opacityEffect.Dispose();
                compositeEffect.Dispose();

                outlineEffect = null;
                blurEffect = null;
                monocolorizationEffect = null;
                halfToneEffect = null;
                afterMonocolorizationEffect = null;
                opacityEffect = null;
                compositeEffect = null;
                return null;
            }

            // Registered with the base disposer so every effect in the chain is released together
            // with this processor.
            this.disposer.Collect(outlineEffect);
            this.disposer.Collect(blurEffect);
            this.disposer.Collect(monocolorizationEffect);
            this.disposer.Collect(halfToneEffect);
            this.disposer.Collect(afterMonocolorizationEffect);
            this.disposer.Collect(opacityEffect);
            this.disposer.Collect(compositeEffect);

            // The outline is drawn in white and the first monocolorization flattens it to white,
            // so the halftone works on a uniform shape; afterMonocolorizationEffect applies the
            // user color later.
            outlineEffect.Color = new(1, 1, 1, 1);
            monocolorizationEffect.Strength = 1;
            monocolorizationEffect.Color = new(1, 1, 1, 1);
            monocolorizationEffect.KeepBrightness = false;
            afterMonocolorizationEffect.Strength = 1;
            afterMonocolorizationEffect.KeepBrightness = false;
            // Two inputs: the processed outline at index 0 and the original source at index 1.
            compositeEffect.InputCount = 2;

            // Each intermediate Output is disposed once it is wired into the next effect; only the
            // composite output is kept and collected.
            using (var outlineImage = outlineEffect.Output)
                blurEffect.SetInput(0, outlineImage, true);
            using (var blurImage = blurEffect.Output)
                monocolorizationEffect.SetInput(0, blurImage, true);
            using (var monocolorizationImage = monocolorizationEffect.Output)
                halfToneEffect.SetInput(0, monocolorizationImage, true);
            using (var halfToneImage = halfToneEffect.Output)
                afterMonocolorizationEffect.SetInput(0, halfToneImage, true);
            using (var afterMonocolorizationImage = afterMonocolorizationEffect.Output)
                opacityEffect.SetInput(0, afterMonocolorizationImage, true);
            using (var opacityImage = opacityEffect.Output)
                compositeEffect.SetInput(0, opacityImage, true);

            var image = compositeEffect.Output;

            this.disposer.Collect(image);
            return image;
        }


        protected override void setInput(Vortice.Direct2D1.ID2D1Image input)
        {
            // The source feeds both the start of the outline chain and composite input 1.
            outlineEffect?.SetInput(0, input, true);
            compositeEffect?.SetInput(1, input, true);
        }

        /// <summary>
        /// Disconnects every input, including both composite inputs, so no effect keeps pointing at
        /// an old source image.
        /// </summary>
        protected override void ClearEffectChain()
        {
            outlineEffect?.SetInput(0, null, true);
            blurEffect?.SetInput(0, null, true);
            monocolorizationEffect?.SetInput(0, null, true);
            halfToneEffect?.SetInput(0, null, true);
            afterMonocolorizationEffect?.SetInput(0, null, true);
            opacityEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(1, null, true);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            if (IsPassThroughEffect)
            {
                return effectDescription.DrawDescription;
            }
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            var newColor = item.Color;
            var newThickness = item.StrokeThickness.GetValue(frame, length, fps);
            var newBlur = item.Blur.GetValue(frame, length, fps);
            var newOpacity = item.Opacity.GetValue(frame, length, fps);
            var newDistance = item.Distance.GetValue(frame, length, fps);
            var newSize = item.Size.GetValue(frame, length, fps);
            var newStrength = item.Strength.GetValue(frame, length, fps);
            var newLayout = item.Layout;
            var newIsOutlineOnly = item.IsOutlineOnly;

            // Thickness is passed through unchanged, and the blur value is used directly as the
            // Gaussian standard deviation.
            if (isFirstUpdate || thickness != newThickness) outlineEffect!.Thickness = (float)newThickness;
            if (isFirstUpdate || blur != newBlur) blurEffect!.StandardDeviation = (float)newBlur;
            // Opacity is a percentage: 75 becomes 0.75.
            if (isFirstUpdate || opacity != newOpacity) opacityEffect!.Value = (float)newOpacity / 100;

            if (isFirstUpdate || color != newColor)
            {
                // Premultiplied color for the final recolouring: (R 255, G 0, B 0, A 51) becomes
                // (0.2, 0, 0, 0.2).
                afterMonocolorizationEffect!.Color = new(
                    newColor.R / 255f * (newColor.A / 255f),
                    newColor.G / 255f * (newColor.A / 255f),
                    newColor.B / 255f * (newColor.A / 255f),
                    newColor.A / 255f);
            }
            // A change in any listed value rewrites distance, size, strength, color and mode
            // together; size and strength are divided by 100, as opacity is.
            if (isFirstUpdate ||
                opacity != newOpacity ||
                size != newSize ||
                distance != newDistance ||
                color != newColor ||
                strength != newStrength ||
                color != newColor ||
                layout != newLayout)
            {
                halfToneEffect!.Distance = (float)newDistance;
                halfToneEffect.Size = (float)newSize / 100;
                halfToneEffect.Strength = (float)newStrength / 100;
                halfToneEffect.Color = new(
                    newColor.R / 255f * (newColor.A / 255f),
                    newColor.G / 255f * (newColor.A / 255f),
                    newColor.B / 255f * (newColor.A / 255f),
                    newColor.A / 255f);
                halfToneEffect.Mode = (int)newLayout;
            }
            // In the Direct2D composite, input 0 is the destination and input 1 the source.
            // SourceOver draws the source on top of the halftone outline. DestinationOut keeps the
            // outline only where the source is transparent, so the outline appears alone.
            if (isFirstUpdate || isOutlineOnly != newIsOutlineOnly) compositeEffect!.Mode = newIsOutlineOnly ? CompositeMode.DestinationOut : CompositeMode.SourceOver;

            // The cache is updated after all comparisons, so later frames skip unchanged
            // parameters.
            isFirstUpdate = false;
            thickness = newThickness;
            blur = newBlur;
            opacity = newOpacity;
            color = newColor;
            size = newSize;
            distance = newDistance;
            strength = newStrength;
            layout = newLayout;
            isOutlineOnly = newIsOutlineOnly;
            return effectDescription.DrawDescription;
        }
    }
}
