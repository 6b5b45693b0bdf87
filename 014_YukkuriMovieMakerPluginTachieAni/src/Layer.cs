/*
 * Renders one tachie part as a Direct2D image. A file loaded as a video or image source feeds an
 * affine transform that centers still images, and the transform's result passes through an opacity
 * effect that is exposed as Output. The chain is built once in the constructor and only its input
 * is swapped, so consumers can hold the same Output across file changes. Update takes the item's
 * time: it reloads the source and the part's ini settings when FilePath changes, and seeks a video
 * to a looping position. All native objects belong to one disposer and are released in Dispose.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Settings;
using static YukkuriMovieMaker.Plugin.VideoFileSourceFactory;
using AffineTransform2D = Vortice.Direct2D1.Effects.AffineTransform2D;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    internal class Layer : IDisposable
    {
        private readonly IGraphicsDevicesAndContext devices;
        /// <summary>
        /// Path the current source was built from. Update compares it with FilePath to decide
        /// whether to reload.
        /// </summary>
        private string? loadedFilePath;

        /// <summary>
        /// After a reload at most one of these two sources is non-null, because an image source is
        /// only created when no video source exists.
        /// </summary>
        private IVideoFileSource? videoSource;
        private IImageFileSource? imageSource;
        private readonly Opacity opacityEffect;
        private readonly AffineTransform2D centeringEffect;
        /// <summary>
        /// A 1x1 placeholder used when no file loads. It is created on first need and reused until
        /// disposal.
        /// </summary>
        private ID2D1Bitmap? emptyBitmap;

        /// <summary>
        /// When false, Update never writes the opacity effect's value, so it keeps its initial
        /// setting.
        /// </summary>
        private readonly bool isOpacitySupported;

        /// <summary>
        /// Config opacity as of the last reload, used to skip rewriting the effect when it is
        /// unchanged.
        /// </summary>
        private double opacity;

        /// <summary>
        /// Owns every native object created here. RemoveAndDispose releases a single one early when
        /// a source is replaced.
        /// </summary>
        private readonly DisposeCollector disposer = new();

        #region プロパティ

        public LayerConfig Config { get; } = new();

        /// <summary>
        /// Changing this has no effect until the next Update.
        /// </summary>
        public string? FilePath { get; set; }

        #endregion

        public Layer(IGraphicsDevicesAndContext devices) : this(devices, false)
        {
        }

        public Layer(IGraphicsDevicesAndContext devices, bool isOpacitySupported)
        {
            this.devices = devices;
            this.isOpacitySupported = isOpacitySupported;

            centeringEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centeringEffect);

            opacityEffect = new Opacity(devices.DeviceContext);
            disposer.Collect(opacityEffect);

            // The Output wrapper is released once it is wired, because the opacity effect holds
            // its own reference to its input.
            using (var centeringOutput = centeringEffect.Output)
            {
                opacityEffect.SetInput(0, centeringOutput, true);
            }

            // Output stays the same object for the layer's lifetime. Only the centering effect's
            // input changes.
            Output = opacityEffect.Output;
            disposer.Collect(Output);
        }

        public ID2D1Image Output { get; }

        /// <summary>
        /// Detaches only the source image and leaves the centering-to-opacity link in place for the
        /// next source.
        /// </summary>
        private void ClearInput()
        {
            centeringEffect.SetInput(0, default, true);
        }

        /// <summary>
        /// Used on disposal. It breaks both links so neither effect still references an image that
        /// is about to be released.
        /// </summary>
        private void ClearEffectChain()
        {
            centeringEffect.SetInput(0, default, true);
            opacityEffect.SetInput(0, default, true);
        }

        bool isFirstUpdate = true;
        public void Update(TimeSpan tachieTime)
        {
            // The first call always loads, even when FilePath is null, so the placeholder and the
            // opacity are set up before the first frame.
            if (isFirstUpdate || loadedFilePath != FilePath)
            {
                Config.SetPartsPath(FilePath);

                // The old source is detached from the effect before it is disposed, so the effect
                // never points at a released image.
                ClearInput();

                if(videoSource != null)
                {
                    disposer.RemoveAndDispose(ref videoSource);
                }
                if(imageSource != null)
                {
                    disposer.RemoveAndDispose(ref imageSource);
                }

                // A missing or empty path falls through with both sources null, and the
                // placeholder is used instead.
                if (!string.IsNullOrEmpty(FilePath) && File.Exists(FilePath))
                {
                    var ext = Settings.FileSettings.Default.FileExtensions.GetFileType(FilePath);

                    if (ext.HasFlag(FileType.Video))
                    {
                        videoSource = Create(devices, FilePath);
                        if (videoSource != null)
                        {
                            disposer.Collect(videoSource);
                        }
                    }

                    // If a file type carries both flags and creating the video source returned
                    // null, the image factory is tried as a fallback.
                    if (ext.HasFlag(FileType.Image))
                    {
                        if (videoSource == null)
                        {
                            imageSource = ImageFileSourceFactory.Create(devices, FilePath);
                        }
                        if (imageSource != null)
                        {
                            disposer.Collect(imageSource);
                        }
                    }
                }

                if (videoSource != null)
                {
                    centeringEffect.SetInput(0, videoSource.Output, true);
                    // Video frames are passed through untranslated.
                    centeringEffect.TransformMatrix = Matrix3x2.Identity;
                }
                else if (imageSource != null)
                {
                    centeringEffect.SetInput(0, imageSource.Output, true);

                    var size = imageSource.Output.Size;
                    // Moves the image so its center sits at the origin, flooring to whole pixels.
                    // For example, a 101x60 image is shifted by floor(-50.5) = -51 and -30.
                    centeringEffect.TransformMatrix = Matrix3x2.CreateTranslation(MathF.Floor(-size.Width / 2f), MathF.Floor(-size.Height / 2f));
                }
                else
                {
                    if (emptyBitmap == null)
                    {
                        emptyBitmap = ID2D1DeviceContextEx.CreateEmptyBitmap(devices.DeviceContext, 1, 1, BitmapOptions.Target, Format.B8G8R8A8_UNorm, 4);
                        disposer.Collect(emptyBitmap);
                    }

                    centeringEffect.SetInput(0, emptyBitmap, true);
                    centeringEffect.TransformMatrix = Matrix3x2.Identity;
                }

                if (isOpacitySupported)
                {
                    // Config opacity is a percentage, so 50 becomes 0.5. It is only read here,
                    // when the file path changes.
                    if (isFirstUpdate || opacity != Config.opacity)
                    {
                        opacityEffect.Value = (float)(Config.opacity / 100);
                    }
                }

                isFirstUpdate = false;

                loadedFilePath = FilePath;

                opacity = Config.opacity;
            }

            if (videoSource != null)
            {
                // Loops the video over the item's time. With a 2 s duration and a tachieTime of 5
                // s, the video is seeked to 1 s. A zero duration seeks to 0 instead of taking a
                // modulo by zero, which would throw.
                var time = TimeSpan.FromTicks(videoSource.Duration.Ticks == 0 ? 0 : tachieTime.Ticks % videoSource.Duration.Ticks);

                videoSource.Update(time);
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Inputs are detached before the disposer releases the effects and sources
                    // they refer to.
                    ClearEffectChain();

                    disposer?.Dispose();

                    disposedValue = true;
                }
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
        }
        #endregion
    }
}
