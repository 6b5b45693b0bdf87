/*
 * Builds a background layer by recording a brush-filled rounded rectangle into a command list,
 * fading it with an Opacity effect, and combining it with the input through either a Composite or
 * a Blend effect. A pass-through Opacity effect named selector is the chain's output, and Update
 * points it at the faded background alone, at the Composite result or at the Blend result. Update
 * caches the last opacity, bounds, corner radius, blend mode and background-only flag, and
 * rebuilds or rewires only the stage whose inputs changed.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Paints the brush over the image's bounds grown by the Top/Bottom/Left/Right margins, with
    /// corners rounded by Round, at Opacity percent, and lays the image on it with BlendMode; with
    /// IsBackgroundOnly only the background is drawn.
    /// </summary>
    class FillBackgroundEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.FillBackgroundEffect item;
        readonly YukkuriMovieMaker.Plugin.Brush.IBrushSource brushSource;
        /// <summary>
        /// Recorded in Update rather than CreateEffect because its size follows the input's bounds;
        /// it is replaced whenever the brush, the bounds or the corner radius change.
        /// </summary>
        ID2D1CommandList? brushCommandList;
        Opacity? opacityEffect;
        Composite? composite;
        Vortice.Direct2D1.Effects.Blend? blend;
        /// <summary>
        /// Kept at Value 1, so it changes nothing and only serves as a switch for which stage
        /// becomes the output.
        /// </summary>
        Opacity? selector;
        bool isFirst = true;
        double opacity;
        RawRectF bounds;
        float round;
        Project.Blend blendMode;
        bool isBackgroundOnly;

        public FillBackgroundEffect(IGraphicsDevicesAndContext devices, Project.Effects.FillBackgroundEffect item) : base(devices)
        {
            this.item = item;
            brushSource = item.Brush.CreateBrush(devices);
            disposer.Collect(brushSource);
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var dc = devices.DeviceContext;
            opacityEffect = new Opacity(dc);
            disposer.Collect(opacityEffect);
            composite = new Composite(dc);
            disposer.Collect(composite);
            blend = new Vortice.Direct2D1.Effects.Blend(dc);
            disposer.Collect(blend);
            selector = new Opacity(dc) { Value = 1 };
            disposer.Collect(selector);

            using (var opacityOutput = opacityEffect.Output)
            {
                // The background is the destination (input 0), the image the source (input 1).
                composite.SetInput(0, opacityOutput, true);
                blend.SetInput(0, opacityOutput, true);
            }
            var output = selector.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            // The image goes into both combiners, so a blend-mode change only re-points selector
            // and never rewires the inputs.
            composite?.SetInput(1, input, true);
            blend?.SetInput(1, input, true);
        }

        protected override void ClearEffectChain()
        {
            // Clears the image input through SetInput, then each internal link in turn.
            SetInput(null);
            opacityEffect?.SetInput(0, null, true);
            composite?.SetInput(0, null, true);
            blend?.SetInput(0, null, true);
            selector?.SetInput(0, null, true);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var dc = devices.DeviceContext;
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var opacity = item.Opacity.GetValue(frame, length, fps);
            if (isFirst || this.opacity != opacity)
                opacityEffect!.Value = (float)(opacity / 100);

            var brushUpdated = brushSource.Update(effectDescription);
            // With no input the bounds are an empty rectangle at the origin, and the margins alone
            // give the size.
            var imageBounds = input is null ? default : dc.GetImageLocalBounds(input);
            // Margins grow the rectangle outward: bounds (0,0,100,50) with Left 10, Top 5, Right
            // 10 and Bottom 5 give (-10,-5,110,55); negative margins shrink it.
            var bounds = new RawRectF(
                imageBounds.Left - (float)item.Left.GetValue(frame, length, fps),
                imageBounds.Top - (float)item.Top.GetValue(frame, length, fps),
                imageBounds.Right + (float)item.Right.GetValue(frame, length, fps),
                imageBounds.Bottom + (float)item.Bottom.GetValue(frame, length, fps));
            var round = (float)item.Round.GetValue(frame, length, fps);
            // A change in the input's size also lands here, because the bounds follow the image.
            if (isFirst || brushUpdated || !this.bounds.Equals(bounds) || this.round != round)
            {
                if (brushCommandList != null)
                    disposer.RemoveAndDispose(ref brushCommandList);
                brushCommandList = dc.CreateCommandList();
                disposer.Collect(brushCommandList);
                dc.Target = brushCommandList;
                dc.BeginDraw();
                // Clearing with null leaves everything outside the rounded rectangle transparent.
                dc.Clear(null);
                dc.FillRoundedRectangle(new RoundedRectangle(bounds, round, round), brushSource.Brush);
                dc.EndDraw();
                dc.Target = null;
                // A command list has to be closed before it can be used as an effect input.
                brushCommandList.Close();
                opacityEffect!.SetInput(0, brushCommandList, true);
            }

            var blendMode = item.BlendMode;
            var isBackgroundOnly = item.IsBackgroundOnly;
            if (isFirst || this.blendMode != blendMode || this.isBackgroundOnly != isBackgroundOnly)
            {
                // Only the combiner that matches the mode gets its Mode set; the other keeps its
                // old mode and is not selected.
                var isComposition = blendMode.IsCompositionEffect();
                if (isComposition)
                    composite!.Mode = blendMode.ToD2DCompositionMode();
                else
                    blend!.Mode = blendMode.ToD2DBlendMode();
                // Background-only ignores the blend mode and shows just the faded brush; the
                // Output reference is released once selector has taken it.
                using var chosen = isBackgroundOnly ? opacityEffect!.Output : isComposition ? composite!.Output : blend!.Output;
                selector!.SetInput(0, chosen, true);
            }

            // State is saved only after every comparison, so each check above sees the previous
            // frame's values.
            isFirst = false;
            this.opacity = opacity;
            this.bounds = bounds;
            this.round = round;
            this.blendMode = blendMode;
            this.isBackgroundOnly = isBackgroundOnly;
            return effectDescription.DrawDescription;
        }
    }
}
