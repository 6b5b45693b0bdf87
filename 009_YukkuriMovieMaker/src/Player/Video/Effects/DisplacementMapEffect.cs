/*
 * Displaces a clip's image by a brush-drawn pattern map, using a Direct2D effect graph built once
 * in CreateEffect and refreshed in Update. The source goes into the custom displacement effect's
 * first input, while a brush fill, recorded into a command list and run through a Gaussian blur,
 * feeds its second input as the map. The displaced result is composited with either the blurred
 * map, when preview is on, or a 1×1 empty bitmap. Update records a new pattern on every call but
 * sets effect parameters only on the first call or when they differ from the cached values.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal class DisplacementMapEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.DisplacementMapEffect item)
        : VideoEffectProcessorBase(devices)
    {
        YukkuriMovieMaker.Project.Effects.DisplacementMapEffect item = item;
        /// <summary>
        /// Forces Update to set every parameter on its first call, since the cached fields below
        /// start at defaults that could equal the real values.
        /// </summary>
        bool isFirst = true;
        /// <summary>
        /// xScale through isPatternMapPreviewEnabled hold the values last sent to the effects,
        /// compared on each Update so unchanged setters are skipped.
        /// </summary>
        float xScale;
        float yScale;
        float blur;
        float centerX;
        float centerY;
        RawRectF bounds;
        int mode;
        bool isPatternMapPreviewEnabled;
        IBrushSource brushSource;
        /// <summary>
        /// Rebuilt on every Update; the previous list is removed from the disposer and disposed
        /// before a new one replaces it.
        /// </summary>
        ID2D1CommandList? patternCommandList;
        ID2D1Bitmap emptyBitmap;
        GaussianBlur blurEffect;
        CustomEffects.DisplacementMap mapEffect;
        Vortice.Direct2D1.Effects.Composite compositeEffect;

        private readonly IGraphicsDevicesAndContext devices = devices;

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            if (IsPassThroughEffect)
                return effectDescription.DrawDescription;

            var dc6 = devices.DeviceContext;

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            var mode = (int)item.Mode;

            item.Transform.GetParameterValue(effectDescription, out var xScale, out var yScale, out var centerX, out var centerY);
            var blur = item.Blur.GetValue(frame, length, fps);

            var isPatternMapPreviewEnabled = item.IsPatternMapPreviewEnabled;

            var bounds = dc6.GetImageLocalBounds(input);

            using var mapOutput = mapEffect.Output;
            var mapBounds = dc6.GetImageLocalBounds(mapOutput);
            // Grows the fill area by three times the blur amount on each side so the blurred
            // pattern does not fade at its edges; with blur 10 and a left bound of 0, the fill
            // starts at -30.
            mapBounds = new RawRectF(mapBounds.Left - (float)blur * 3, mapBounds.Top - (float)blur * 3, mapBounds.Right + (float)blur * 3, mapBounds.Bottom + (float)blur * 3);

            if (isFirst)
            {
                // The brush is created once and kept; later calls only update it for the current
                // frame.
                brushSource = item.Brush.CreateBrush(devices);
                disposer.Collect(brushSource);
            }

            brushSource.Update(effectDescription);
            if (patternCommandList is not null)
            {
                disposer.RemoveAndDispose(ref patternCommandList);
            }
            patternCommandList = dc6.CreateCommandList();
            disposer.Collect(patternCommandList);
            dc6.Target = patternCommandList;
            dc6.BeginDraw();
            // Clearing to transparent leaves everything outside mapBounds empty in the recorded
            // pattern.
            dc6.Clear(null);
            dc6.FillRectangle(mapBounds, brushSource.Brush);
            dc6.EndDraw();
            dc6.Target = null;

            // The command list must be closed before it can serve as the blur's input.
            patternCommandList.Close();
            blurEffect.SetInput(0, patternCommandList, true);

            if (isFirst || this.mode != mode)
            {
                mapEffect.Mode = mode;
            }
            if (isFirst || this.xScale != (float)xScale)
            {
                mapEffect.XScale = (float)xScale;
            }

            if (isFirst || this.yScale != (float)yScale)
            {
                mapEffect.YScale = (float)yScale;
            }

            if (isFirst || this.centerX != (float)centerX)
            {
                mapEffect.CenterX = (float)centerX;
            }
            if (isFirst || this.centerY != (float)centerY)
            {
                mapEffect.CenterY = (float)centerY;
            }

            // The displacement effect is given the source image's local bounds, not the padded map
            // bounds.
            if (isFirst || !this.bounds.Equals(bounds))
            {
                mapEffect.Left = bounds.Left;
                mapEffect.Top = bounds.Top;
                mapEffect.Right = bounds.Right;
                mapEffect.Bottom = bounds.Bottom;
            }

            if (isFirst || this.blur != (float)blur)
            {
                blurEffect.StandardDeviation = (float)blur;
            }

            // Toggling preview rewires the composite's second input between the blurred map and
            // the empty bitmap, so the map is drawn over the result only while preview is on.
            if (isFirst || this.isPatternMapPreviewEnabled != isPatternMapPreviewEnabled)
            {
                if (isPatternMapPreviewEnabled)
                {
                    using var blurOutput = blurEffect.Output;
                    compositeEffect.SetInput(1, blurOutput, true);
                }
                else
                {
                    compositeEffect.SetInput(1, emptyBitmap, true);
                }
            }

            isFirst = false;
            this.xScale = xScale;
            this.yScale = yScale;
            this.blur = (float)blur;
            this.bounds = bounds;
            this.centerX = centerX;
            this.centerY = centerY;
            this.mode = mode;
            this.isPatternMapPreviewEnabled = isPatternMapPreviewEnabled;

            return effectDescription.DrawDescription;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            mapEffect = new CustomEffects.DisplacementMap(devices);
            // When the custom effect is unavailable, null is returned and mapEffect stays null,
            // which the null-conditional calls in setInput and ClearEffectChain allow for.
            if (!mapEffect.IsEnabled)
            {
                mapEffect.Dispose();
                mapEffect = null!;
                return null!;
            }

            mapEffect.InputCount = 2;
            disposer.Collect(mapEffect);

            // This 1×1 bitmap fills the pattern and preview inputs until Update supplies a real
            // pattern.
            emptyBitmap = ID2D1DeviceContextEx.CreateEmptyBitmap(devices.DeviceContext, 1, 1, BitmapOptions.Target, Format.B8G8R8A8_UNorm, 4);
            disposer.Collect(emptyBitmap);


            blurEffect = new GaussianBlur(devices.DeviceContext);
            disposer.Collect(blurEffect);

            compositeEffect = new Vortice.Direct2D1.Effects.Composite(devices.DeviceContext);
            disposer.Collect(compositeEffect);

            blurEffect.SetInput(0, emptyBitmap, true);

            using (var blurOutput = blurEffect.Output)
            {
                mapEffect.SetInput(1, blurOutput, true);
            }

            using (var mapOutput = mapEffect.Output)
            {
                compositeEffect.SetInput(0, mapOutput, true);
            }

            compositeEffect.SetInput(1, emptyBitmap, true);

            var output = compositeEffect.Output;
            // The composite's output is the image handed back as this effect's result, disposed
            // together with the other collected objects.
            disposer.Collect(output);

            return output;
        }

        protected override void setInput(ID2D1Image input)
        {
            mapEffect?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            // Detaches every input so the graph stops referencing the source image and the
            // pattern.
            blurEffect?.SetInput(0, null, true);
            mapEffect?.SetInput(0, null, true);
            mapEffect?.SetInput(1, null, true);
            compositeEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(1, null, true);
        }
    }
}
