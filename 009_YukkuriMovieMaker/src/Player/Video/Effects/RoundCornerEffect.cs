/*
 * Masks the image with a blurred rounded rectangle of the image's own size to round its corners.
 * CreateEffect wires a blur into input 1 of an alpha mask, and setInput feeds the image into input
 * 0. Update redraws the rectangle into a new command list only when the radius or the image bounds
 * change. It changes the blur only when its value changes, and returns the draw description
 * unchanged.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Rounds the image's corners by Radius pixels: a rounded rectangle over the image's bounds,
    /// softened by a Gaussian blur of Blur, is used as the alpha mask of the image.
    /// </summary>
    class RoundCornerEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RoundCornerEffect item;
        ID2D1SolidColorBrush? brush;
        ID2D1CommandList? maskCommandList;
        GaussianBlur? blur;
        AlphaMask? alphaMask;
        /// <summary>
        /// Forces the first Update to build the mask and set the blur even though the cached values
        /// still hold their defaults.
        /// </summary>
        bool isFirst = true;
        RawRectF bounds;
        /// <summary>
        /// The values from the previous Update, compared against the new ones to skip redundant
        /// work.
        /// </summary>
        double radius, blurValue;

        public RoundCornerEffect(IGraphicsDevicesAndContext devices, Project.Effects.RoundCornerEffect item) : base(devices)
        {
            this.item = item;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var dc = devices.DeviceContext;
            // An opaque white fill, so the mask's alpha is 1 inside the rounded rectangle and 0
            // outside it.
            brush = dc.CreateSolidColorBrush(new Color4(1, 1, 1, 1));
            disposer.Collect(brush);
            // Hard border mode keeps the blurred mask within the rectangle's bounds, so the blur
            // softens the corners without spreading past the image edge.
            blur = new GaussianBlur(dc) { BorderMode = BorderMode.Hard };
            disposer.Collect(blur);
            alphaMask = new AlphaMask(dc);
            disposer.Collect(alphaMask);
            using (var blurOutput = blur.Output)
                alphaMask.SetInput(1, blurOutput, true);
            var output = alphaMask.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            alphaMask?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            // The base SetInput clears the cached input as well as input 0 of the mask.
            SetInput(null);
            alphaMask?.SetInput(1, null, true);
            blur?.SetInput(0, null, true);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var dc = devices.DeviceContext;
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var radius = item.Radius.GetValue(frame, length, fps);
            var blurValue = item.Blur.GetValue(frame, length, fps);
            // With no input the bounds default to an empty rectangle, and the mask is drawn empty.
            var bounds = input is null ? default : dc.GetImageLocalBounds(input);

            // A closed command list cannot be redrawn, so any change in radius or bounds needs a
            // new list.
            if (isFirst || this.radius != radius || !this.bounds.Equals(bounds))
            {
                if (maskCommandList != null)
                    disposer.RemoveAndDispose(ref maskCommandList);
                maskCommandList = dc.CreateCommandList();
                disposer.Collect(maskCommandList);
                // The device context is pointed at the list for this one draw and reset to null
                // afterwards, so later drawing does not land in the mask.
                dc.Target = maskCommandList;
                dc.BeginDraw();
                // Clearing with null leaves everything outside the rounded rectangle transparent.
                dc.Clear(null);
                dc.FillRoundedRectangle(new RoundedRectangle(bounds, (float)radius, (float)radius), brush!);
                dc.EndDraw();
                dc.Target = null;
                maskCommandList.Close();
                // The new list replaces the old one as the blur's source.
                blur!.SetInput(0, maskCommandList, true);
            }
            if (isFirst || this.blurValue != blurValue)
                blur!.StandardDeviation = (float)blurValue;

            isFirst = false;
            this.radius = radius;
            this.blurValue = blurValue;
            this.bounds = bounds;
            // The corners are handled in the image graph, so the placement is passed on unchanged.
            return effectDescription.DrawDescription;
        }
    }
}
