/*
 * Builds an inner halftone shadow as a chain of Direct2D effects over the source image and keeps
 * the chain's settings in step with the project item's animated values. CreateEffect builds the
 * nodes once, setInput feeds the source image into several of them, and Update runs each frame.
 * Update pushes only the values that changed since the previous call into the nodes, and it swaps
 * the final composite node for a blend node when the blend mode requires it. ClearEffectChain
 * disconnects every input. The nodes are shared through fields, and Update dereferences them, so
 * CreateEffect must have succeeded before Update runs.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;
using Color = System.Windows.Media.Color;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class InnerHalfToneShadowEffect : VideoEffectProcessorBase
    {
        /// <summary>
        /// Project-side settings; its animated values are evaluated for every frame in Update.
        /// </summary>
        readonly YukkuriMovieMaker.Project.Effects.InnerHalfToneShadowEffect item;
        /// <summary>
        /// Starts true so that the first Update writes every property to the nodes, whatever the
        /// cached fields below hold.
        /// </summary>
        bool isFirst;
        /// <summary>
        /// The cached fields hold the values from the previous Update; comparing against them means
        /// only changed values are written to the effects.
        /// </summary>
        double x;
        double y;
        double blur;
        double opacity;
        Color color;
        YukkuriMovieMaker.Project.Blend blend;
        HalfToneLayout layout;
        double distance;
        double size;
        double strength;
        AffineTransform2DInterpolationMode interpolationMode;

        /// <summary>
        /// Only one of compositeEffect and blendEffect is wired to centeringEffect at a time; the
        /// other is null after a switch.
        /// </summary>
        InnerShadowCustomEffect? shadowEffect;
        GaussianBlur? blurEffect;
        HalfTone? halfToneEffect;
        Opacity? opacityEffect;
        AffineTransform2D? transformEffect;
        AlphaMask? maskEffect;
        Composite? compositeEffect;
        Vortice.Direct2D1.Effects.Blend? blendEffect;
        AffineTransform2D? centeringEffect;
        readonly IGraphicsDevicesAndContext devices;
        public InnerHalfToneShadowEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.InnerHalfToneShadowEffect item) : base(devices)
        {
            this.item = item;
            isFirst = true;
            this.devices = devices;
        }

        /// <summary>
        /// Evaluates the item at the current frame, writes changed values into the effect nodes,
        /// and returns the draw description unchanged.
        /// </summary>
        public override DrawDescription Update(EffectDescription effectDescription)
        {
            if (IsPassThroughEffect)
                return effectDescription.DrawDescription;
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var x = item.X.GetValue(frame, length, fps);
            var y = item.Y.GetValue(frame, length, fps);
            var blur = item.Blur.GetValue(frame, length, fps);
            var opacity = item.Opacity.GetValue(frame, length, fps);
            var color = item.Color;
            var blend = item.BlendMode;
            var distance = item.Distance.GetValue(frame, length, fps);
            var size = item.Size.GetValue(frame, length, fps);
            var strength = item.Strength.GetValue(frame, length, fps);
            var layout = item.Layout;
            var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

            if (isFirst || this.x != x || this.y != y)
            {
                // The offset moves the finished shadow, for example x = 10 and y = -5 shift it 10
                // right and 5 up in Direct2D coordinates.
                transformEffect!.TransformMatrix = Matrix3x2.CreateTranslation((float)x, (float)y);
            }

            if (isFirst || this.blur != blur)
            {
                blurEffect!.StandardDeviation = (float)blur;
            }

            if (isFirst || this.color != color)
            {
                // The shadow stage is kept white; the user's color is applied later through the
                // halftone stage's Color.
                shadowEffect!.Color = new(1, 1, 1, 1);
            }
            if (isFirst || this.opacity != opacity)
            {
                // The item stores opacity as a percentage, so 50 becomes 0.5.
                opacityEffect!.Value = (float)(opacity / 100);
            }
            // Composition modes need a Composite node and the others need a Blend node; when the
            // kind changes, the old node is detached, disposed and replaced, and the new node is
            // wired between the source, the mask and centeringEffect.
            if (isFirst || this.blend != blend)
            {
                if (blend.IsCompositionEffect())
                {
                    if (compositeEffect == null)
                    {
                        // Inputs are cleared before disposal so that the old node drops its
                        // references to the images that remain in use.
                        if (blendEffect != null)
                        {
                            blendEffect?.SetInput(0, null, true);
                            blendEffect?.SetInput(1, null, true);
                            disposer.RemoveAndDispose(ref blendEffect);
                        }
                        compositeEffect = new(devices.DeviceContext);
                        disposer.Collect(compositeEffect);
                        // Input 0 is the source image, and input 1 is the shadow that the alpha
                        // mask has cut.
                        compositeEffect.SetInput(0, input, true);
                        {
                            using var output = maskEffect!.Output;
                            compositeEffect.SetInput(1, output, true);
                        }
                        {
                            using var output = compositeEffect.Output;
                            centeringEffect!.SetInput(0, output, true);
                        }
                    }
                    // Only the mode is updated when the node kind stays the same.
                    compositeEffect.Mode = blend.ToD2DCompositionMode();
                }
                else
                {
                    if (blendEffect == null)
                    {
                        if (compositeEffect != null)
                        {
                            compositeEffect?.SetInput(0, null, true);
                            compositeEffect?.SetInput(1, null, true);
                            disposer.RemoveAndDispose(ref compositeEffect);
                        }
                        blendEffect = new(devices.DeviceContext);
                        disposer.Collect(blendEffect);
                        blendEffect.SetInput(0, input, true);
                        {
                            using var output = maskEffect!.Output;
                            blendEffect.SetInput(1, output, true);
                        }
                        {
                            using var output = blendEffect.Output;
                            centeringEffect!.SetInput(0, output, true);
                        }
                    }
                    blendEffect.Mode = blend.ToD2DBlendMode();
                }
            }
            // Color is checked here as well because the halftone stage carries it.
            if (isFirst || this.color != color || this.distance != distance || this.size != size || this.strength != strength || this.layout != layout)
            {
                // Produces premultiplied RGBA in 0..1; for example R=255, G=128, B=0, A=128 gives
                // about (0.502, 0.252, 0, 0.502).
                halfToneEffect!.Color = new Vector4(color.R, color.G, color.B, 255f) / 255f * color.A / 255f;
                halfToneEffect.Distance = (float)distance;
                // Size and strength are percentages in the item, so 50 becomes 0.5.
                halfToneEffect.Size = (float)size / 100;
                halfToneEffect.Strength = (float)strength / 100;
                halfToneEffect.Mode = (int)layout;
            }
            if (isFirst || this.interpolationMode != interpolationMode)
            {
                transformEffect!.InterPolationMode = interpolationMode;
                centeringEffect!.InterPolationMode = interpolationMode;
            }

            // Runs after every comparison so that the next frame compares against the values just
            // applied.
            isFirst = false;
            this.x = x;
            this.y = y;
            this.blur = blur;
            this.opacity = opacity;
            this.color = color;
            this.blend = blend;
            this.distance = distance;
            this.size = size;
            this.strength = strength;
            this.layout = layout;
            this.interpolationMode = interpolationMode;
            return effectDescription.DrawDescription;
        }

        /// <summary>
        /// Returns null, with both custom effects released, when either custom shader reports it is
        /// not enabled; otherwise it returns the output of the finished chain.
        /// </summary>
        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            shadowEffect = new(devices);
            halfToneEffect = new(devices);
            if (!shadowEffect.IsEnabled || !halfToneEffect.IsEnabled)
            {
                shadowEffect?.Dispose();
                shadowEffect = null;
                halfToneEffect?.Dispose();
                halfToneEffect = null;
                return null;
            }
            // Every node goes into the disposer so that it is released together with this
            // processor.
            disposer.Collect(shadowEffect);
            disposer.Collect(halfToneEffect);
            blurEffect = new(devices.DeviceContext)
            {
                Optimization = GaussianBlurOptimization.Quality,
                Cached = true,
            };
            disposer.Collect(blurEffect);
            opacityEffect = new(devices.DeviceContext);
            disposer.Collect(opacityEffect);
            transformEffect = new(devices.DeviceContext);
            disposer.Collect(transformEffect);
            maskEffect = new(devices.DeviceContext);
            disposer.Collect(maskEffect);
            // The chain starts with a Composite node; blendEffect stays null until Update sees a
            // non-composition blend mode.
            compositeEffect = new(devices.DeviceContext);
            disposer.Collect(compositeEffect);
            centeringEffect = new(devices.DeviceContext);
            disposer.Collect(centeringEffect);
            {
                // Only this local reference to the output image is released when the block ends;
                // the connection made by SetInput stays.
                using var output = shadowEffect.Output;
                blurEffect.SetInput(0, output, true);
            }
            {
                using var output = blurEffect.Output;
                halfToneEffect.SetInput(0, output, true);
            }
            {
                using var output = halfToneEffect.Output;
                opacityEffect.SetInput(0, output, true);
            }
            {
                using var output = opacityEffect.Output;
                transformEffect.SetInput(0, output, true);
            }
            {
                using var output = transformEffect.Output;
                // Input 0 of the mask is the offset shadow; input 1, the source image set in
                // setInput, supplies the alpha that confines the shadow to the source's shape.
                maskEffect.SetInput(0, output, true);
            }
            {
                using var output = maskEffect.Output;
                // Input 0 of the composite is left for setInput to fill with the source image.
                compositeEffect.SetInput(1, output, true);
            }
            {
                using var output = compositeEffect.Output;
                centeringEffect.SetInput(0, output, true);
            }
            // The output handle is also collected so that the disposer releases it.
            var result = centeringEffect.Output;
            disposer.Collect(result);
            return result;
        }

        /// <summary>
        /// Both the composite and the blend node are cleared, since either one may be present.
        /// </summary>
        protected override void ClearEffectChain()
        {
            shadowEffect?.SetInput(0, null, true);
            blurEffect?.SetInput(0, null, true);
            halfToneEffect?.SetInput(0, null, true);
            opacityEffect?.SetInput(0, null, true);
            transformEffect?.SetInput(0, null, true);
            maskEffect?.SetInput(0, null, true);
            maskEffect?.SetInput(1, null, true);
            compositeEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(1, null, true);
            blendEffect?.SetInput(0, null, true);
            blendEffect?.SetInput(1, null, true);
            centeringEffect?.SetInput(0, null, true);
        }

        protected override void setInput(ID2D1Image input)
        {
            // The source image feeds four points: the shadow generator, the mask's alpha input,
            // and input 0 of whichever final node exists.
            shadowEffect?.SetInput(0, input, true);
            maskEffect?.SetInput(1, input, true);
            compositeEffect?.SetInput(0, input, true);
            blendEffect?.SetInput(0, input, true);
        }
    }
}
