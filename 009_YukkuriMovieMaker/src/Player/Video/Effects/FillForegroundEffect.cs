/*
 * Paints a brush over the input image's shape. The brush is recorded as a rectangle covering the
 * image's bounds, cut to the image's alpha by an AlphaMask, faded by an Opacity effect, and
 * combined with the image through Composite or Blend. A pass-through Opacity effect named selector
 * is the output and is pointed at the masked brush alone or at one of the combiners. Update caches
 * the last opacity, bounds, blend mode and brush-only flag, and rebuilds or rewires only the
 * stages whose inputs changed.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Paints the brush over the image's shape (AlphaMask with the input as mask) at Opacity percent,
    /// laid over the image with BlendMode, or alone when IsBrushOnly.
    /// </summary>
    class FillForegroundEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.FillForegroundEffect item;
        readonly YukkuriMovieMaker.Plugin.Brush.IBrushSource brushSource;
        ID2D1CommandList? brushCommandList;
        /// <summary>
        /// Input 0 takes the brush command list and input 1 the image whose alpha cuts the brush to
        /// shape.
        /// </summary>
        AlphaMask? alphaMask;
        Opacity? opacityEffect;
        Composite? composite;
        Vortice.Direct2D1.Effects.Blend? blend;
        Opacity? selector;
        bool isFirst = true;
        double opacity;
        RawRectF bounds;
        Project.Blend blendMode;
        bool isBrushOnly;

        public FillForegroundEffect(IGraphicsDevicesAndContext devices, Project.Effects.FillForegroundEffect item) : base(devices)
        {
            this.item = item;
            brushSource = item.Brush.CreateBrush(devices);
            disposer.Collect(brushSource);
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var dc = devices.DeviceContext;
            alphaMask = new AlphaMask(dc);
            disposer.Collect(alphaMask);
            opacityEffect = new Opacity(dc);
            disposer.Collect(opacityEffect);
            composite = new Composite(dc);
            disposer.Collect(composite);
            blend = new Vortice.Direct2D1.Effects.Blend(dc);
            disposer.Collect(blend);
            selector = new Opacity(dc) { Value = 1 };
            disposer.Collect(selector);

            // The brush is masked before it is faded, so opacity scales the already shaped brush.
            using (var maskOutput = alphaMask.Output)
                opacityEffect.SetInput(0, maskOutput, true);
            using (var opacityOutput = opacityEffect.Output)
            {
                // The image is the destination (input 0), the brush the source (input 1).
                composite.SetInput(1, opacityOutput, true);
                blend.SetInput(1, opacityOutput, true);
            }
            var output = selector.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            // The image feeds three places: the mask, and the destination of both combiners.
            alphaMask?.SetInput(1, input, true);
            composite?.SetInput(0, input, true);
            blend?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            SetInput(null);
            alphaMask?.SetInput(0, null, true);
            opacityEffect?.SetInput(0, null, true);
            composite?.SetInput(1, null, true);
            blend?.SetInput(1, null, true);
            selector?.SetInput(0, null, true);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var dc = devices.DeviceContext;
            var opacity = item.Opacity.GetValue(effectDescription.ItemPosition.Frame, effectDescription.ItemDuration.Frame, effectDescription.FPS);
            if (isFirst || this.opacity != opacity)
                opacityEffect!.Value = (float)(opacity / 100);

            var brushUpdated = brushSource.Update(effectDescription);
            // Unlike the background fill there are no margins or rounding: the rectangle covers
            // exactly the image's local bounds, and with no input it is empty.
            var bounds = input is null ? default : dc.GetImageLocalBounds(input);
            // Re-recorded on the first frame, when the brush reports a change, or when the image
            // moves or resizes.
            if (isFirst || brushUpdated || !this.bounds.Equals(bounds))
            {
                if (brushCommandList != null)
                    disposer.RemoveAndDispose(ref brushCommandList);
                brushCommandList = dc.CreateCommandList();
                disposer.Collect(brushCommandList);
                dc.Target = brushCommandList;
                dc.BeginDraw();
                dc.Clear(null);
                dc.FillRectangle(bounds, brushSource.Brush);
                dc.EndDraw();
                dc.Target = null;
                brushCommandList.Close();
                // Only the mask's brush input changes; the opacity, combiners and selector keep
                // the wiring made in CreateEffect.
                alphaMask!.SetInput(0, brushCommandList, true);
            }

            var blendMode = item.BlendMode;
            var isBrushOnly = item.IsBrushOnly;
            if (isFirst || this.blendMode != blendMode || this.isBrushOnly != isBrushOnly)
            {
                var isComposition = blendMode.IsCompositionEffect();
                if (isComposition)
                    composite!.Mode = blendMode.ToD2DCompositionMode();
                else
                    blend!.Mode = blendMode.ToD2DBlendMode();
                // Brush-only shows the masked, faded brush without the image; otherwise the
                // combiner for the mode is chosen, and its Output reference is released once
                // selector holds it.
                using var chosen = isBrushOnly ? opacityEffect!.Output : isComposition ? composite!.Output : blend!.Output;
                selector!.SetInput(0, chosen, true);
            }

            // Saved after all the checks, so the next frame compares against this one.
            isFirst = false;
            this.opacity = opacity;
            this.bounds = bounds;
            this.blendMode = blendMode;
            this.isBrushOnly = isBrushOnly;
            return effectDescription.DrawDescription;
        }
    }
}
