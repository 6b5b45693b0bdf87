/*
 * Draws a shadow of the input under the input itself, with the shadow's shape turned into a
 * halftone pattern. CreateEffect builds the Direct2D chain once: blur, then monocolorization, then
 * halftone, then opacity, then affine transform, feeding input 0 of a composite. setInput sends
 * the same image into the blur and into composite input 1, so the original is drawn over the
 * shadow. Update reads the item's animated values for the current frame and writes an effect
 * property only on the first call or when its value differs from the copy cached in the fields. If
 * either custom effect reports IsEnabled false, CreateEffect disposes every effect, nulls the
 * fields and returns null.
 */
using System;
using System.Numerics;
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class HalfToneShadowEffect : VideoEffectProcessorBase
    {
        private readonly YukkuriMovieMaker.Project.Effects.HalfToneShadowEffect item;

        /// <summary>
        /// Forces every property to be written on the first Update; without it a value equal to a
        /// field's default, such as a blur of 0, would never reach its effect.
        /// </summary>
        private bool isFirstUpdate;
        private double x;
        private double y;
        private double blur;
        private double opacity;
        private double size;
        private double distance;
        private double strength;
        private double angle;
        private Color color;
        private HalfToneLayout layout;
        private bool keepBrightness;
        /// <summary>
        /// Stays at (0,0) unless IsRotateAtCenter is set, in which case it is the middle of the
        /// input's local bounds.
        /// </summary>
        private Vector2 center;
        private AffineTransform2DInterpolationMode interpolationMode;

        private GaussianBlur? blurEffect;
        private Monocolorization? monocolorizationEffect;
        private HalfTone? halfToneEffect;
        private Opacity? opacityEffect;
        private AffineTransform2D? affineTransformEffect;
        private Composite? compositeEffect;

        private readonly IGraphicsDevicesAndContext devices;

        public HalfToneShadowEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.HalfToneShadowEffect item)
            : base(devices)
        {
            this.item = item;

            isFirstUpdate = true;

            this.devices = devices;
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            blurEffect = new GaussianBlur(devices.DeviceContext);
            monocolorizationEffect = new Monocolorization(devices);
            halfToneEffect = new HalfTone(devices);
            opacityEffect = new Opacity(devices.DeviceContext);
            affineTransformEffect = new AffineTransform2D(devices.DeviceContext);
            compositeEffect = new Composite(devices.DeviceContext);

            // Every effect field is null after this branch; ClearEffectChain uses ?. for that
            // reason, while setInput and Update dereference with !.
            if (!halfToneEffect.IsEnabled || !monocolorizationEffect.IsEnabled)
            {
                blurEffect.Dispose();
                monocolorizationEffect.Dispose();
                halfToneEffect.Dispose();
                opacityEffect.Dispose();
                affineTransformEffect.Dispose();
                compositeEffect.Dispose();

                blurEffect = null;
                monocolorizationEffect = null;
                halfToneEffect = null;
                opacityEffect = null;
                affineTransformEffect = null;
                compositeEffect = null;

                return null;
            }

            disposer.Collect(blurEffect);
            disposer.Collect(monocolorizationEffect);
            disposer.Collect(halfToneEffect);
            disposer.Collect(opacityEffect);
            disposer.Collect(affineTransformEffect);
            disposer.Collect(compositeEffect);

            // White at full strength turns the blurred input into a single-colour silhouette; the
            // shadow colour itself is applied later through the halftone's Color.
            monocolorizationEffect.Color = new Vector4(1, 1, 1, 1);
            monocolorizationEffect.Strength = 1;

            // Input 0 takes the transformed shadow and input 1 the original image, so the original
            // is drawn on top.
            compositeEffect.InputCount = 2;

            // The local Output reference is released once the link is made; the effects stay
            // connected through SetInput.
            using (var blurOutput = blurEffect.Output)
                monocolorizationEffect.SetInput(0, blurOutput, true);

            using (var monocolorizationOutput = monocolorizationEffect.Output)
                halfToneEffect.SetInput(0, monocolorizationOutput, true);

            using (var halfToneOutput = halfToneEffect.Output)
                opacityEffect.SetInput(0, halfToneOutput, true);

            using (var opacityOutput = opacityEffect.Output)
                affineTransformEffect.SetInput(0, opacityOutput, true);

            using (var affineTransformOutput = affineTransformEffect.Output)
                compositeEffect.SetInput(0, affineTransformOutput, true);
            // This output is returned rather than released, so the disposer takes it and frees it
            // later.
            var output = compositeEffect.Output;
            disposer.Collect(output);

            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            // The same image feeds both ends of the graph: the start of the shadow chain and the
            // composite's top layer.
            blurEffect!.SetInput(0, input, true);
            compositeEffect!.SetInput(1, input, true);
        }

        protected override void ClearEffectChain()
        {
            blurEffect?.SetInput(0, null, true);
            monocolorizationEffect?.SetInput(0, null, true);
            halfToneEffect?.SetInput(0, null, true);
            opacityEffect?.SetInput(0, null, true);
            affineTransformEffect?.SetInput(0, null, true);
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
            var color = item.Color;
            var x = item.X.GetValue(frame, length, fps);
            var y = item.Y.GetValue(frame, length, fps);
            var angle = item.Angle.GetValue(frame, length, fps);
            var blur = item.Blur.GetValue(frame, length, fps);
            var opacity = item.Opacity.GetValue(frame, length, fps);
            var distance = item.Distance.GetValue(frame, length, fps);
            var size = item.Size.GetValue(frame, length, fps);
            var strength = item.Strength.GetValue(frame, length, fps);
            var layout = item.Layout;
            var keepBrightness = item.KeepBrightness;

            var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

            Vector2 center = default;
            if (item.IsRotateAtCenter)
            {
                //入力画像の中央を指定
                var wh = devices.DeviceContext.GetImageLocalBounds(input!);
                // For bounds Left 0, Right 200, Top 0, Bottom 100 the centre is (100, 50).
                center = new(wh.Left + (wh.Right - wh.Left) / 2f, wh.Top + (wh.Bottom - wh.Top) / 2f);
            }

            if (isFirstUpdate || this.blur != blur)
            {
                blurEffect!.StandardDeviation = (float)blur;
            }

            if (isFirstUpdate || this.opacity != opacity)
            {
                // Opacity is a percentage: 50 becomes 0.5.
                opacityEffect!.Value = (float)opacity / 100f;
            }

            if (isFirstUpdate
                || this.opacity != opacity
                || this.size != size
                || this.distance != distance
                || this.color != color
                || this.strength != strength
                || this.color != color
                || this.layout != layout)
            {
                halfToneEffect!.Distance = (float)distance;
                // Size and Strength are percentages, so a size of 80 becomes 0.8.
                halfToneEffect!.Size = (float)size / 100f;
                halfToneEffect!.Strength = (float)strength / 100f;
                // The colour is premultiplied by alpha: (R 255, G 0, B 0, A 128) gives about
                // (0.502, 0, 0, 0.502).
                halfToneEffect!.Color = new Vector4(color.R / 255f * color.A / 255f, color.G / 255f * color.A / 255f, color.B / 255f * color.A / 255f, color.A / 255f);
                // The layout enum's numeric value selects the halftone mode.
                halfToneEffect!.Mode = (int)layout;
            }

            if (isFirstUpdate || this.keepBrightness != keepBrightness)
            {
                monocolorizationEffect!.KeepBrightness = keepBrightness;
            }

            if (isFirstUpdate || this.x != x || this.y != y || this.angle != angle || this.center != center)
            {
                // Rotation comes first, in degrees converted to radians around center, and is
                // followed by the (x, y) offset. For example, 90 degrees becomes π/2.
                affineTransformEffect!.TransformMatrix
                  = Matrix3x2.CreateRotation((float)(angle * Math.PI / 180), center)
                  * Matrix3x2.CreateTranslation((float)x, (float)y);
            }

            if (isFirstUpdate || this.interpolationMode != interpolationMode)
            {
                // The interpolation mode follows the draw description's zoom interpolation
                // setting.
                affineTransformEffect!.InterPolationMode = interpolationMode;
            }

            // The cached values are updated only after all comparisons above, so each comparison
            // is against the previous frame.
            this.isFirstUpdate = false;
            this.x = x;
            this.y = y;
            this.blur = blur;
            this.opacity = opacity;
            this.color = color;
            this.size = size;
            this.distance = distance;
            this.strength = strength;
            this.layout = layout;
            this.keepBrightness = keepBrightness;
            this.angle = angle;
            this.center = center;
            this.interpolationMode = interpolationMode;

            // The draw description is returned unchanged because the shadow offset and rotation
            // are done inside the effect graph.
            return effectDescription.DrawDescription;
        }
    }
}
