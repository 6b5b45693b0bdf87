/*
 * Draws a drop shadow beneath a clip. The clip's alpha silhouette, produced by a white Shadow
 * effect, masks a rectangle filled with the user's brush. That result is blurred, rotated, scaled,
 * moved and faded, then composited under the unchanged clip. CreateEffect builds this chain once
 * and returns the composite output, and setInput feeds the clip into both ends of it. Update
 * pushes animated values into the chain and writes each property only when its value differs from
 * the cached copy, so it relies on CreateEffect having already run.
 */
using System;
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class ShadowEffect : VideoEffectProcessorBase
    {
        readonly IGraphicsDevicesAndContext devices;
        /// <summary>
        /// Stays true until the first Update finishes, so every property is written once even when
        /// a new value happens to equal the field's default.
        /// </summary>
        bool isFirstUpdate = true;
        double x;
        double y;
        double blur;
        double opacity;

        double zoom;
        double angle;
        Vector2 center;
        AffineTransform2DInterpolationMode interpolationMode;
        /// <summary>
        /// Local bounds of the shadow silhouette at the last Update; a change forces the brush
        /// rectangle to be redrawn at the new size.
        /// </summary>
        RawRectF bounds;
        readonly Project.Effects.ShadowEffect item;

        ID2D1Image? shadowOutput;
        readonly YukkuriMovieMaker.Plugin.Brush.IBrushSource brushSource;
        /// <summary>
        /// Rectangle filled with the brush and sized to the silhouette, used as the colour source
        /// of the alpha mask; rebuilt and re-collected whenever the brush or the bounds change.
        /// </summary>
        ID2D1CommandList? brushCommandList;
        public ShadowEffect(IGraphicsDevicesAndContext devices, Project.Effects.ShadowEffect item) : base(devices)
        {
            this.devices = devices;
            this.item = item;

            // The brush source is handed to the disposer so it is released together with this
            // processor.
            brushSource = item.Brush.CreateBrush(devices);
            disposer.Collect(brushSource);

        }

        Shadow? shadowEffect;
        AlphaMask? alphaMask;
        GaussianBlur? blurEffect;
        AffineTransform2D? transformEffect;
        Composite? compositeEffect;
        Opacity? opacityEffect;

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            // The Shadow effect only supplies the clip's silhouette in white, with no blur of its
            // own, for use as a mask.
            shadowEffect = new Shadow(devices.DeviceContext);
            disposer.Collect(shadowEffect);

            alphaMask = new AlphaMask(devices.DeviceContext);
            disposer.Collect(alphaMask);

            blurEffect = new GaussianBlur(devices.DeviceContext);
            disposer.Collect(blurEffect);

            transformEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(transformEffect);

            opacityEffect = new Opacity(devices.DeviceContext);
            disposer.Collect(opacityEffect);

            compositeEffect = new Composite(devices.DeviceContext);
            disposer.Collect(compositeEffect);

            //色をつける
            shadowEffect.Color = new Vector4(1, 1, 1, 1);

            //Blurはアルファマスクで行うので0
            shadowEffect.BlurStandardDeviation = 0;

            // Stages are linked in order: the silhouette becomes the mask (input 1) of the alpha
            // mask, followed by blur, transform, opacity and composite input 0. Input 0 of the
            // alpha mask, the brush fill, is attached later in Update.
            using (var shadowAlpha = shadowEffect.Output)
                alphaMask.SetInput(1, shadowAlpha, true);

            using (var maskedOutput = alphaMask.Output)
                blurEffect.SetInput(0, maskedOutput, true);

            using (var blurOutput = blurEffect.Output)
                transformEffect.SetInput(0, blurOutput, true);

            using (var transformOutput = transformEffect.Output)
                opacityEffect.SetInput(0, transformOutput, true);

            // Composite input 0 is the lower layer in Direct2D's default source-over mode, so the
            // shadow lands under the clip that setInput places on input 1.
            using (var opacityOutput = opacityEffect.Output)
                compositeEffect.SetInput(0, opacityOutput, true);

            // Kept so that Update can read the silhouette's local bounds when sizing the brush
            // rectangle.
            shadowOutput = shadowEffect.Output;

            disposer.Collect(shadowOutput);

            var output = compositeEffect.Output;

            disposer.Collect(output);

            return output;
        }

        protected override void setInput(ID2D1Image input)
        {
            // The same clip is used twice: as the source of the shadow and as the top layer of the
            // composite.
            shadowEffect?.SetInput(0, input, true);
            compositeEffect?.SetInput(1, input, true);
        }
        protected override void ClearEffectChain()
        {
            // Detaches every input, including the brush command list on the alpha mask, so that
            // the chain holds no images.
            shadowEffect?.SetInput(0, null, true);
            alphaMask?.SetInput(0, null, true);
            alphaMask?.SetInput(1, null, true);
            blurEffect?.SetInput(0, null, true);
            transformEffect?.SetInput(0, null, true);
            opacityEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(1, null, true);
        }



        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var x = item.X.GetValue(frame, length, fps);
            var y = item.Y.GetValue(frame, length, fps);
            var blur = item.Blur.GetValue(frame, length, fps);
            var opacity = item.Opacity.GetValue(frame, length, fps);
            var zoom = item.Zoom.GetValue(frame, length, fps);
            var angle = item.Angle.GetValue(frame, length, fps);

            var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

            var dc = devices.DeviceContext;
            var centerPosition = new Vector2();

            //図形回転時に中心回転させる
            if (item.IsRotateAtCenter)
            {
                // The pivot is the midpoint of the clip's local bounds; for bounds (-100,
                // -50)-(100, 50) it is (0, 0). Without centre rotation the pivot stays at the
                // origin.
                var imageRect = devices.DeviceContext.GetImageLocalBounds(input);
                centerPosition = new Vector2(imageRect.Left + (imageRect.Right - imageRect.Left) / 2, imageRect.Top + (imageRect.Bottom - imageRect.Top) / 2);
            }

            //回転+拡大+移動
            if (isFirstUpdate || this.x != x || this.y != y || this.angle != angle || this.center != centerPosition || this.zoom != zoom)
            {
                // In System.Numerics row-vector order the rotation applies first, then the scale,
                // then the offset. Angle is in degrees (90 becomes π/2) and zoom is in percent
                // (150 becomes ×1.5), both taken about the pivot.
                transformEffect.TransformMatrix =
                    Matrix3x2.CreateRotation((float)(Math.PI * angle / 180), centerPosition) *
                    Matrix3x2.CreateScale((float)zoom / 100, centerPosition) *
                    Matrix3x2.CreateTranslation((float)x, (float)y);
            }

            if (isFirstUpdate || this.blur != blur)
            {
                blurEffect.StandardDeviation = (float)blur;
            }

            if (isFirstUpdate || this.opacity != opacity)
            {
                // Opacity is a percentage, so 50 becomes 0.5.
                opacityEffect.Value = (float)opacity / 100;
            }

            //ブラシを更新
            var brushUpdated = brushSource.Update(effectDescription);

            var bounds = dc.GetImageLocalBounds(shadowOutput!);

            // The old command list is disposed before a new one is created, so only one stays
            // collected.
            if (isFirstUpdate || brushUpdated || !this.bounds.Equals(bounds))
            {
                if (brushCommandList != null)
                {
                    disposer.RemoveAndDispose(ref brushCommandList);
                }
                brushCommandList = dc.CreateCommandList();
                disposer.Collect(brushCommandList);
                // Drawing goes into the command list by making it the context's target; the target
                // is reset afterwards so later drawing does not land in it.
                dc.Target = brushCommandList;
                dc.BeginDraw();
                dc.Clear();

                // Filling the whole silhouette bounds means the brush covers every pixel that the
                // mask can let through.
                dc.FillRectangle(bounds, brushSource.Brush!);

                dc.EndDraw();
                dc.Target = null;

                // The command list must be closed before it can be used as an effect input.
                brushCommandList.Close();

                alphaMask.SetInput(0, brushCommandList, true);
            }

            if (isFirstUpdate || this.interpolationMode != interpolationMode)
            {
                transformEffect.InterPolationMode = interpolationMode;
            }

            isFirstUpdate = false;
            this.x = x;
            this.y = y;
            this.blur = blur;
            this.opacity = opacity;
            this.zoom = zoom;
            this.angle = angle;
            this.center = centerPosition;
            this.bounds = bounds;
            this.interpolationMode = interpolationMode;

            return effectDescription.DrawDescription;
        }
    }
}
