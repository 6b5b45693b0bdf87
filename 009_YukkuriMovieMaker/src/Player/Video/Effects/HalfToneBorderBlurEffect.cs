/*
 * Builds a Direct2D effect chain that turns the source image's blurred border into a white
 * halftone pattern and joins that pattern with the untouched source in an alpha-mask stage. The
 * source enters the chain twice. setInput feeds it to the border blur and to input 0 of the alpha
 * mask. The blur result then passes through a white monocolorization and the halftone before it
 * reaches input 1. CreateEffect must run before Update, which sends animated parameters to the
 * effects only when they differ from the values cached on the previous call.
 */
using System;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Player.Video.Effects.Primitive;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    class HalfToneBorderBlurEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.HalfToneBorderBlurEffect item;
        BorderBlur? borderBlurEffect;
        Monocolorization? monocolorizationEffect;
        HalfTone? halfToneEffect;
        AlphaMask? alphaMaskEffect;

        /// <summary>
        /// Forces every parameter to be sent on the first Update, because the cached fields below
        /// start at default values that could equal real settings.
        /// </summary>
        bool isFirstUpdate;
        /// <summary>
        /// Blur, distance, size, strength and layout as last written to the effects; size and
        /// strength are stored here after the division by 100.
        /// </summary>
        double blur;
        double distance;
        double size;
        double strength;
        HalfToneLayout layout;

        public HalfToneBorderBlurEffect(IGraphicsDevicesAndContext devices, Project.Effects.HalfToneBorderBlurEffect item) : base(devices)
        {
            
            this.item = item;
            isFirstUpdate = true;
            this.devices = devices;
        }

        private readonly IGraphicsDevicesAndContext devices;

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            if (IsPassThroughEffect)
            {
                return effectDescription.DrawDescription;
            }

            // Local bounds of the current input, used here only to cap the blur radius.
            var imageSize = devices.DeviceContext.GetImageLocalBounds(input);
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var minEdge = Math.Min(imageSize.Right - imageSize.Left, imageSize.Bottom - imageSize.Top);

            // The blur is clamped to the shorter side of the input: a 400x300 image with a blur of
            // 500 gets 300.
            var newBlur = Math.Min(item.Blur.GetValue(frame, length, fps), minEdge);
            var newDistance = item.Distance.GetValue(frame, length, fps);
            // Size and strength come in as percentages, so 50 becomes 0.5.
            var newSize = item.Size.GetValue(frame, length, fps) / 100;
            var newStrength = item.Strength.GetValue(frame, length, fps) / 100;
            var newLayout = item.Layout;

            // The null-forgiving operators rely on CreateEffect having already built the chain.
            if (isFirstUpdate || blur != newBlur)
            {
                borderBlurEffect!.Blur = (float)newBlur;
            }
            if (isFirstUpdate
                || distance != newDistance
                || size != newSize
                || strength != newStrength
                || layout != newLayout)
            {
                halfToneEffect!.Distance = (float)newDistance;
                halfToneEffect.Size = (float)newSize;
                halfToneEffect.Strength = (float)newStrength;
                halfToneEffect.Mode = (int)newLayout;
            }

            // The cache is updated after the comparisons, so the next frame only touches
            // properties whose animated value changed.
            isFirstUpdate = false;
            blur = newBlur;
            distance = newDistance;
            size = newSize;
            strength = newStrength;
            layout = newLayout;

            return effectDescription.DrawDescription;
        }

        protected override Vortice.Direct2D1.ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            borderBlurEffect = new(devices);
            monocolorizationEffect = new(devices);
            halfToneEffect = new(devices);
            alphaMaskEffect = new(devices.DeviceContext);

            // Only the monocolorization and halftone availability is checked. If either is
            // unavailable, all four effects are disposed, the fields are reset to null and null is
            // returned.
            if (!monocolorizationEffect.IsEnabled || !halfToneEffect.IsEnabled)
            {
                borderBlurEffect?.Dispose();
                monocolorizationEffect?.Dispose();
                halfToneEffect?.Dispose();
                alphaMaskEffect?.Dispose();

                borderBlurEffect = null;
                monocolorizationEffect = null;
                halfToneEffect = null;
                alphaMaskEffect = null;
                return null;
            }

            // Registered with the base disposer so the effects are released together with this
            // processor.
            this.disposer.Collect(borderBlurEffect);
            this.disposer.Collect(monocolorizationEffect);
            this.disposer.Collect(halfToneEffect);
            this.disposer.Collect(alphaMaskEffect);

            // Pure white at full strength, with brightness not kept, so the halftone receives a
            // flat white silhouette of the blurred border.
            monocolorizationEffect.KeepBrightness = false;
            monocolorizationEffect.Color = new(1, 1, 1, 1);
            monocolorizationEffect.Strength = 1;
            halfToneEffect.Color = new(1, 1, 1, 1);

            // Each intermediate Output is disposed as soon as it is wired into the next effect;
            // only the final image is kept and collected.
            monocolorizationEffect.SetInput(0, borderBlurEffect.Output, true);
            using (var monocolorizationImage = monocolorizationEffect.Output)
                halfToneEffect.SetInput(0, monocolorizationImage, true);
            using (var halfToneImage = halfToneEffect.Output)
                alphaMaskEffect.SetInput(1, halfToneImage, true);

            var image = alphaMaskEffect.Output;

            this.disposer.Collect(image);
            return image;
        }

        /// <summary>
        /// Disconnects every input, including both alpha-mask inputs, so no effect keeps pointing
        /// at an old source image.
        /// </summary>
        protected override void ClearEffectChain()
        {
            borderBlurEffect?.ClearEffectChain();
            monocolorizationEffect?.SetInput(0, null, true);
            halfToneEffect?.SetInput(0, null, true);
            alphaMaskEffect?.SetInput(0, null, true);
            alphaMaskEffect?.SetInput(1, null, true);
        }

        /// <summary>
        /// The same source goes to the border blur and to alpha-mask input 0; input 1 was already
        /// wired to the halftone in CreateEffect.
        /// </summary>
        protected override void setInput(Vortice.Direct2D1.ID2D1Image input)
        {
            borderBlurEffect?.SetInput(input);
            alphaMaskEffect?.SetInput(0, input, true);
        }
    }
}
