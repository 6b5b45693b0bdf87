/*
 * Holds a source's rendered image and drawing effect together with the offsets used to place and
 * time them. Unless dontDispose is set, the constructor hands both objects to a DisposeCollector,
 * and Dispose clears the drawing effect's input before that collector runs. With dontDispose set,
 * neither object is registered or cleared.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Player.Video
{
    internal class SourceOutput : ISourceOutput
    {
        /// <summary>
        /// When true, the image and drawing effect are left untouched on Dispose.
        /// </summary>
        private readonly bool dontDispose;
        private bool disposedValue;
        /// <summary>
        /// Null when the source produced no image; a null image is not collected.
        /// </summary>
        public ID2D1Image? Output { get; private set; }
        public Vector2 Center { get; }
        public Vector2 DrawingOffset { get; }
        public TimeSpan TimeOffset { get; }
        public TimeSpan DurationOffset { get; }
        public IVideoEffectProcessor? DrawingEffect { get; private set; }

        readonly DisposeCollector disposer = new DisposeCollector();

        public SourceOutput(
            ID2D1Image? image,
            IVideoEffectProcessor? drawingEffect,
            Vector2 drawingOffset = default,
            Vector2 center = default,
            TimeSpan timeOffset = default,
            TimeSpan durationOffset = default,
            bool dontDispose = false,
            // Passed by the video source; nothing reads it.
            bool invalidateWhenSizeChanged = false)
        {
            this.Output = image;
            this.DrawingEffect = drawingEffect;
            this.DrawingOffset = drawingOffset;
            this.Center = center;
            this.TimeOffset = timeOffset;
            this.DurationOffset = durationOffset;
            this.dontDispose = dontDispose;

            if (!dontDispose)
            {
                if (drawingEffect is not null)
                    disposer.Collect(drawingEffect);
                if (image is not null)
                    disposer.Collect(image);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (!dontDispose)
                {
                    // Detaches the drawing effect from its image before the collector disposes
                    // them.
                    DrawingEffect?.ClearInput();
                }
                disposer?.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
