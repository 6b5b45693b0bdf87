/*
 * Supplies a Direct2D bitmap brush whose pixels come from an image or video file named by a
 * BitmapBrushParameter. Each Update call reads the parameter, compares it with the values cached
 * from the previous call, and rebuilds only the stages that changed: the file source, then the
 * bitmap, then the brush. A video source re-renders its current frame into a fresh bitmap on every
 * call. All created resources go into one DisposeCollector, which Dispose releases together.
 */
using Vortice;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Brush
{
    class BitmapBrushSource : IBrushSource
    {
        IGraphicsDevicesAndContext devices;
        BitmapBrushParameter parameter;
        readonly DisposeCollector disposer;
        /// <summary>
        /// Forces the source, bitmap and brush stages to run on the first Update, before any cached
        /// value is meaningful.
        /// </summary>
        bool isFirst;
        /// <summary>
        /// Values from the previous Update, compared against the parameter to decide which stages
        /// must be rebuilt.
        /// </summary>
        string? filePath = null;
        System.Numerics.Matrix3x2 matrix;
        ExtendMode extendModeX;
        ExtendMode extendModeY;
        IImageFileSource imageFileSource;
        IVideoFileSource videoFileSource;
        ID2D1Bitmap bitmap;
        ID2D1BitmapBrush brush;
        bool disposedValue;

        public BitmapBrushSource(IGraphicsDevicesAndContext devices, BitmapBrushParameter bitmapBrushParameter)
        {
            this.devices = devices;
            parameter = bitmapBrushParameter;

            disposer = new DisposeCollector();
            isFirst = true;
        }

        public ID2D1Brush Brush => brush;

        /// <summary>
        /// Returns true when the file source, bitmap or brush was recreated, so callers know the
        /// brush content or transform changed.
        /// </summary>
        public bool Update(TimelineItemSourceDescription desc)
        {
            bool result = false;

            bool loaded = false;

            string filePath = parameter.FilePath;
            TimeSpan offset = parameter.ContentOffset;
            double playbackRate = parameter.PlaybackRate;
            ExtendMode extendModeX = parameter.ExtendModeX;
            ExtendMode extendModeY = parameter.ExtendModeY;
            System.Numerics.Matrix3x2 matrix = parameter.CreateBrushMatrix(desc);

            var dc = devices.DeviceContext;

            // On a path change, both previous sources are released before the new file type is
            // checked.
            if (isFirst || this.filePath != filePath)
            {
                if (imageFileSource is not null)
                {
                    disposer.RemoveAndDispose(ref imageFileSource);
                }
                if (videoFileSource is not null)
                {
                    disposer.RemoveAndDispose(ref videoFileSource);
                }
                FileType fileType = Plugin.SettingsBase<YukkuriMovieMaker.Settings.FileSettings>.Default.FileExtensions.GetFileType(filePath);
                // Video is tried first; if the video factory yields nothing, the code falls back
                // to the image factory when the type also carries the Image flag.
                if (fileType.HasFlag(FileType.Video))
                {
                    videoFileSource = VideoFileSourceFactory.Create(devices, filePath);
                }
                if (videoFileSource is not null)
                {
                    disposer.Collect(videoFileSource);
                }
                else
                {
                    if (fileType.HasFlag(FileType.Image))
                    {
                        imageFileSource = ImageFileSourceFactory.Create(devices, filePath);
                    }
                    if (imageFileSource is not null)
                    {
                        disposer.Collect(imageFileSource);
                    }
                }

                loaded = true;
                result = true;
            }
            // A live video source marks the bitmap stale on every call, so its current frame is
            // redrawn each Update even when nothing else changed.
            if (videoFileSource is not null)
            {
                loaded = true;
            }

            if (isFirst || loaded)
            {
                if (bitmap is not null)
                {
                    disposer.RemoveAndDispose(ref bitmap);
                }
                if (imageFileSource is not null)
                {
                    bitmap = dc.CreateEmptyBitmap(imageFileSource.Output.PixelSize.Width, imageFileSource.Output.PixelSize.Height, BitmapOptions.Target, Vortice.DXGI.Format.B8G8R8A8_UNorm, 4);
                    disposer.Collect(bitmap);
                    // The image output is copied into a bitmap created with BitmapOptions.Target.
                    bitmap.CopyFromBitmap(imageFileSource.Output);
                }
                else if (videoFileSource is not null)
                {
                    // Wraps the playback position into the clip length, e.g. offset 0, item time
                    // 10 s, rate 200 gives 20 s, which becomes 5 s for a 15 s video.
                    long pos = (offset.Ticks + (long)(desc.ItemPosition.Time.Ticks * playbackRate / 100)) % videoFileSource.Duration.Ticks;
                    // C# remainder keeps the dividend's sign: offset -3 s at item time 1 s and
                    // rate 100 gives -2 s, corrected to 13 s.
                    if (pos < 0)
                    {
                        pos += videoFileSource.Duration.Ticks;
                    }
                    videoFileSource.Update(TimeSpan.FromTicks(pos));
                    // The frame's local bounds may not start at the origin, so the image is drawn
                    // shifted by minus its top-left corner to land at (0,0).
                    var boundsF = dc.GetImageLocalBounds(videoFileSource.Output);
                    int width = (int)(boundsF.Right - boundsF.Left);
                    int height = (int)(boundsF.Bottom - boundsF.Top);
                    bitmap = dc.CreateEmptyBitmap(width, height, BitmapOptions.Target, Vortice.DXGI.Format.B8G8R8A8_UNorm, 4);
                    disposer.Collect(bitmap);
                    // The device context target is pointed at the new bitmap only for this draw
                    // and cleared afterwards.
                    dc.Target = bitmap;
                    dc.BeginDraw();
                    dc.Clear(null);
                    dc.DrawImage(videoFileSource.Output, -new System.Numerics.Vector2(boundsF.Left, boundsF.Top));
                    dc.EndDraw();
                    dc.Target = null;
                }
                else
                {
                    // Without a usable source, a 1×1 empty bitmap still gives the brush something
                    // to wrap.
                    bitmap = dc.CreateEmptyBitmap(1, 1, BitmapOptions.Target, Vortice.DXGI.Format.B8G8R8A8_UNorm, 4);
                    disposer.Collect(bitmap);
                }
                result = true;
            }

            // The brush depends on the bitmap, so a new bitmap also forces a new brush.
            if (isFirst || loaded ||
                this.matrix != matrix ||
                this.extendModeX != extendModeX ||
                this.extendModeY != extendModeY)
            {
                if (brush is not null)
                {
                    disposer.RemoveAndDispose(ref brush);
                }
                brush = dc.CreateBitmapBrush(
                    bitmap,
                    new BitmapBrushProperties1(
                        ExtendModeEx.ToD2DExtendMode(extendModeX),
                        ExtendModeEx.ToD2DExtendMode(extendModeY),
                        Vortice.Direct2D1.InterpolationMode.MultiSampleLinear),
                    new BrushProperties(1, System.Numerics.Matrix3x2.CreateTranslation(-bitmap.PixelSize.Width / 2, -bitmap.PixelSize.Height / 2) * matrix));
                disposer.Collect(brush);
                result = true;
            }

            // Cached only after all stages ran, so the next call compares against what was
            // actually built.
            isFirst = false;
            this.filePath = filePath;
            this.matrix = matrix;
            this.extendModeX = extendModeX;
            this.extendModeY = extendModeY;

            return result;
        }

        #region IDisposable

        /// <summary>
        /// Releases every source, bitmap and brush held by the collector; the flag makes repeated
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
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
