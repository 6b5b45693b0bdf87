/*
 * Renders a fade from the before image into a solid color and then out to the after image. Flood
 * produces an unbounded color fill, Crop limits it to the screen, and CrossFade blends that color
 * (input 0) with the current image (input 1). Update derives progress and a color weight for each
 * frame, swaps input 1 from before to after at the midpoint, and returns early when nothing that
 * affects the result has changed. Output is the CrossFade output, and Dispose detaches every input
 * before releasing the effects.
 */
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    class ColorFadeTransitionSource : ITransitionSource, IDrawable
    {
        private readonly DisposeCollector disposer = new();
        private readonly ColorFadeTransitionParameter item;
        private readonly ID2D1Image before;
        private readonly ID2D1Image after;
        private readonly Flood floodEffect;
        private readonly Crop cropEffect;
        private readonly CrossFade crossFadeEffect;
        /// <summary>
        /// Forces every effect property to be written on the first Update, even when the cached
        /// fields already hold matching default values.
        /// </summary>
        private bool isFirst = true;
        private float weight;
        private Color color;
        private System.Drawing.Size screenSize;
        private bool isAfter;

        public ID2D1Image Output { get; }

        public ColorFadeTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, ColorFadeTransitionParameter item)
        {
            this.item = item;
            this.before = before;
            this.after = after;

            floodEffect = new Flood(devices.DeviceContext);
            disposer.Collect(floodEffect);

            cropEffect = new Crop(devices.DeviceContext);
            disposer.Collect(cropEffect);
            using (var floodOutput = floodEffect.Output)
            {
                cropEffect.SetInput(0, floodOutput, true);
            }

            crossFadeEffect = new CrossFade(devices.DeviceContext);
            disposer.Collect(crossFadeEffect);
            using (var cropOutput = cropEffect.Output)
            {
                crossFadeEffect.SetInput(0, cropOutput, true);
            }
            crossFadeEffect.SetInput(1, before, true);

            Output = crossFadeEffect.Output;
            disposer.Collect(Output);
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            var frame = desc.ItemDuration.Frame;
            // A zero or negative duration counts as finished (progress 1), which avoids dividing
            // by zero.
            var progress = frame <= 0 ? 1.0 : Math.Clamp((double)desc.ItemPosition.Frame / frame, 0.0, 1.0);
            var weight = (float)GetColorWeight(desc.ItemPosition.Frame, frame, progress);
            // The image swaps at the midpoint, where GetColorWeight returns 1 and the color hides
            // the change.
            var isAfter = progress >= 0.5;
            var color = item.Color;
            var screenSize = desc.ScreenSize;
            if (!isFirst && this.weight == weight && this.isAfter == isAfter && this.color == color && this.screenSize == screenSize)
            {
                return;
            }

            if (isFirst || this.screenSize != screenSize)
            {
                // Centers the rectangle on the origin to match the screen space, for example
                // 1920x1080 gives (-960, -540, 960, 540).
                cropEffect.Rectangle = new(-screenSize.Width / 2f, -screenSize.Height / 2f, screenSize.Width / 2f, screenSize.Height / 2f);
            }

            if (isFirst || this.color != color)
            {
                // Flood takes premultiplied alpha, so RGB is scaled by alpha. For example, (R 255,
                // G 0, B 0, A 128) becomes about (0.5, 0, 0, 0.5).
                floodEffect.Color = new(color.R / 255.0f * color.A / 255.0f, color.G / 255.0f * color.A / 255.0f, color.B / 255.0f * color.A / 255.0f, color.A / 255.0f);
            }

            if (isFirst || this.isAfter != isAfter)
            {
                crossFadeEffect.SetInput(1, isAfter ? after : before, true);
            }

            crossFadeEffect.Weight = weight;
            isFirst = false;
            this.weight = weight;
            this.isAfter = isAfter;
            this.color = color;
            this.screenSize = screenSize;
        }

        /// <summary>
        /// Returns how strongly the color shows, from 0 to 1. With Hold 40, sideRatio is 0.3. At
        /// progress 0.15 the eased input is 0.5, and at progress 0.45 the input is 1.5, so the
        /// method returns 1.
        /// </summary>
        private double GetColorWeight(int frame, int length, double progress)
        {
            var holdRatio = double.IsNaN(item.Hold) ? 0.0 : Math.Clamp(item.Hold, 0.0, 100.0) / 100.0;
            var sideRatio = (1.0 - holdRatio) / 2.0;
            // Hold 100 leaves no fade sides, so the color covers the whole transition.
            if (sideRatio <= 0.0)
            {
                return 1.0;
            }

            // Forces full color on the one or two frames next to the midpoint, so the frame where
            // the image swaps is hidden. With length 9, frames 4 and 5 match. The long multiply
            // keeps large frame counts from overflowing.
            if (length >= 2 && Math.Abs(2L * frame - length) <= 1)
            {
                return 1.0;
            }

            var gradientProgress = progress < 0.5 ? progress / sideRatio : (1.0 - progress) / sideRatio;
            if (gradientProgress >= 1.0)
            {
                return 1.0;
            }

            var value = Easing.GetValue(item.EasingType, item.EasingMode, gradientProgress);
            // Keeps the weight within 0–1 whatever value the easing returns.
            return Math.Clamp(value, 0.0, 1.0);
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Inputs are cleared before the collector releases the effects, so no effect still
                // refers to an image while it is torn down.
                crossFadeEffect.SetInput(0, null, true);
                crossFadeEffect.SetInput(1, null, true);
                cropEffect.SetInput(0, null, true);
                disposer.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
