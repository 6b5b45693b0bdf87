/*
 * Plays an animated GIF as a timed Direct2D image. The constructor reads each frame's delay,
 * offset, size and disposal from WIC metadata, sums the delays into Duration, and creates one
 * canvas bitmap large enough for every frame rectangle; an affine effect centres that canvas and
 * is the Output. Update turns a time into a frame index with GetFrameIndex and composites frames
 * onto the canvas, continuing from currentFrameIndex when moving forward and restarting from frame
 * 0 otherwise. Every resource goes into one collector that Dispose releases.
 */
using System.IO;
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using Vortice.WIC;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;
using PixelFormat = Vortice.WIC.PixelFormat;

namespace YukkuriMovieMaker.Plugin.FileSource.WIC
{
    /// <summary>
    /// Plays an animated GIF as a clip: each frame is drawn at its place on one canvas bitmap, in
    /// order from the first frame (or from the frame shown last when moving forward). A GIF with a
    /// single frame is left to the image plug-in.
    /// </summary>
    internal class WICGifVideoSource : IVideoFileSource
    {
        /// <summary>
        /// Duration is in milliseconds, with the zero-delay substitution already applied. Left and
        /// Top place the frame on the canvas. Disposal is the raw graphic-control value, and Update
        /// acts only on 2.
        /// </summary>
        private record GifFrame(int Duration, int Left, int Top, int Width, int Height, int Disposal);

        private readonly IGraphicsDevicesAndContext devices;
        private readonly IWICImagingFactory? factory;
        private readonly IWICBitmapDecoder? decoder;
        private readonly List<GifFrame> frames = [];
        private readonly ID2D1Bitmap? canvas;
        private readonly AffineTransform2D? centeringEffect;
        private readonly DisposeCollector disposer = new();
        /// <summary>
        /// -1 means nothing is drawn on the canvas, either before the first Update or after a time
        /// outside the clip cleared it; any other value is the last frame composited.
        /// </summary>
        private int currentFrameIndex = -1;

        public bool IsReadable { get; }
        public TimeSpan Duration { get; }
        public ID2D1Image? Output { get; }

        public WICGifVideoSource(IGraphicsDevices devices, string filePath)
        {
            // Each early return, here or after the container check, leaves IsReadable false,
            // because only the end of the try block sets it.
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return;
            if (!Path.GetExtension(filePath).Equals(".gif", StringComparison.OrdinalIgnoreCase))
                return;

            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);

            try
            {
                factory = disposer.Collect(new IWICImagingFactory());
                decoder = disposer.Collect(factory.CreateDecoderFromFileName(filePath, FileAccess.Read, DecodeOptions.CacheOnDemand));
                if (decoder.ContainerFormat != ContainerFormatGuids.Gif || decoder.FrameCount < 2)
                    return;

                for (int i = 0; i < decoder.FrameCount; i++)
                {
                    using var frame = decoder.GetFrame(i);
                    using var meta = frame.MetadataQueryReader;
                    var size = frame.Size;
                    // The delay is in hundredths of a second; 0 is shown for 100 ms, as browsers do.
                    var delay = ReadInt(meta, "/grctlext/Delay") * 10;
                    // A Delay of 4 becomes 40 ms. A missing Delay reads as 0 through ReadInt and
                    // so also becomes 100 ms.
                    frames.Add(new GifFrame(delay <= 0 ? 100 : delay, ReadInt(meta, "/imgdesc/Left"), ReadInt(meta, "/imgdesc/Top"), size.Width, size.Height, ReadInt(meta, "/grctlext/Disposal")));
                }
                Duration = TimeSpan.FromMilliseconds(frames.Sum(x => x.Duration));
                // The canvas spans from the origin to the farthest frame edge. For frames at (0,0)
                // 100x80 and (20,10) 90x90, it is 110x100.
                var width = frames.Max(x => x.Left + x.Width);
                var height = frames.Max(x => x.Top + x.Height);

                var prop = new BitmapProperties1(new Vortice.DCommon.PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied), 96, 96, BitmapOptions.Target);
                canvas = this.devices.DeviceContext.CreateBitmap(new Vortice.Mathematics.SizeI(width, height), IntPtr.Zero, 0, prop);
                disposer.Collect(canvas);

                centeringEffect = new AffineTransform2D(this.devices.DeviceContext);
                disposer.Collect(centeringEffect);
                // Flooring keeps the shift whole: a 110x101 canvas moves by (-55, -51), putting
                // its centre at the origin.
                centeringEffect.TransformMatrix = Matrix3x2.CreateTranslation(MathF.Floor(-width / 2f), MathF.Floor(-height / 2f));
                centeringEffect.SetInput(0, canvas, true);
                Output = centeringEffect.Output;
                disposer.Collect(Output);

                IsReadable = true;
            }
            catch (Exception ex)
            {
                // Any failure leaves IsReadable false; resources collected so far are released
                // when the source is disposed.
                Log.Default.Write(Texts.ImageLoadingFailureMessage + ": " + filePath, ex);
            }
        }

        private static int ReadInt(IWICMetadataQueryReader meta, string name)
        {
            // A missing tag or a null value gives 0, so absent offsets place the frame at the
            // canvas origin.
            return meta.TryGetMetadataByName(name, out var value) && value is not null ? Convert.ToInt32(value) : 0;
        }

        /// <summary>
        /// The first frame whose cumulative end reaches the time, as for WebP.
        /// </summary>
        public int GetFrameIndex(TimeSpan time)
        {
            double ms = time.TotalMilliseconds;
            int sum = 0;
            // With durations 100, 50 and 200, a time of 120 ms passes 100 and stops at 150, giving
            // index 1; exactly 100 ms gives 0. Times past the total fall through to 0, but Update
            // filters those out first.
            for (int i = 0; i < frames.Count; i++)
            {
                sum += frames[i].Duration;
                if (ms <= sum)
                    return i;
            }
            return 0;
        }

        public void Update(TimeSpan time)
        {
            var dc = devices.DeviceContext;
            // Outside the clip the canvas is cleared only once, when something was drawn.
            // Resetting to -1 makes the next in-range time rebuild from frame 0.
            if (time < TimeSpan.Zero || Duration < time)
            {
                if (currentFrameIndex != -1)
                {
                    dc.Target = canvas;
                    dc.BeginDraw();
                    dc.Clear(null);
                    dc.EndDraw();
                    dc.Target = null;
                }
                currentFrameIndex = -1;
                return;
            }
            int index = GetFrameIndex(time);
            if (currentFrameIndex == index)
                return;

            dc.Target = canvas;
            dc.BeginDraw();
            // Going back (or starting) redraws from the first frame on an empty canvas.
            int start = currentFrameIndex + 1;
            // From frame 3 to frame 6, frames 4 to 6 are drawn over the existing pixels. From
            // frame 3 to frame 2, the canvas is cleared and frames 0 to 2 are drawn.
            if (index < currentFrameIndex || currentFrameIndex < 0)
            {
                dc.Clear(null);
                start = 0;
            }
            for (int i = start; i <= index; i++)
            {
                // Disposal 2 clears the previous frame's area to transparent before the next frame.
                if (i > 0 && frames[i - 1].Disposal == 2)
                {
                    var p = frames[i - 1];
                    dc.PushAxisAlignedClip(new RawRectF(p.Left, p.Top, p.Left + p.Width, p.Top + p.Height), AntialiasMode.Aliased);
                    dc.Clear(null);
                    dc.PopAxisAlignedClip();
                }
                using var frame = decoder!.GetFrame(i);
                using var converter = factory!.CreateFormatConverter();
                converter.Initialize(frame, PixelFormat.Format32bppPBGRA, BitmapDitherType.None, null, 0, BitmapPaletteType.Custom);
                using var bitmap = dc.CreateBitmapFromWicBitmap(converter);
                var f = frames[i];
                // The target rectangle has the frame's own size, so nothing is scaled.
                dc.DrawBitmap(bitmap, new RawRectF(f.Left, f.Top, f.Left + f.Width, f.Top + f.Height), 1f, BitmapInterpolationMode.NearestNeighbor);
            }
            dc.EndDraw();
            dc.Target = null;
            currentFrameIndex = index;

            // Makes the centering effect pick up the new canvas content, as the WebP source does.
            centeringEffect!.BorderMode = BorderMode.Hard;
            centeringEffect!.BorderMode = BorderMode.Soft;
        }

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The canvas is detached from the effect before the collector releases both.
                    centeringEffect?.SetInput(0, null, true);
                    disposer.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
