/*
 * Produces one character's image for each frame. Update picks a file from the face, the default
 * face and the mouth value. It reloads a video or image source only when that path changes, and
 * feeds the source through one affine transform whose output is the fixed Output image. Images are
 * centered on the origin, while videos pass through unchanged and loop with the character's time.
 * A 1x1 empty bitmap is shown when nothing else can be. Every resource it creates is handed to the
 * disposer and released together.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin.Tachie.SimpleTachie
{
    internal class SimpleTachieSource : ITachieSource
    {
        private readonly IGraphicsDevicesAndContext devices;
        private IVideoFileSource? videoSource;
        private IImageFileSource? imageSource;
        private string? filePath;
        /// <summary>
        /// This effect's output is exposed as Output for the object's whole life, so swapping
        /// sources only changes the effect's input.
        /// </summary>
        private readonly AffineTransform2D centeringEffect;

        public ID2D1Image Output { get; }

        private readonly DisposeCollector disposer = new();
        private bool isFirstUpdate = true;

        public SimpleTachieSource(IGraphicsDevicesAndContext devices)
        {
            this.devices = devices;
            centeringEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centeringEffect);
            Output = centeringEffect.Output;
            disposer.Collect(Output);
        }

        public void Update(TimeSpan tachieTime, TimeSpan tachieLength, TimeSpan faceTime, TimeSpan faceLength, ITachieCharacterParameter characterParameter, ITachieItemParameter itemParameter, ITachieFaceParameter? faceParameter, double kuchipaku)
        {
            var fp = faceParameter as FaceParameter;

            // Unexpected parameter types clear the picture and release any loaded video or image
            // source.
            if (characterParameter is not CharacterParameter || itemParameter is not ItemParameter ip)
            {
                SetEmptyInput();
                if (videoSource is not null) disposer.RemoveAndDispose(ref videoSource);
                if (imageSource is not null) disposer.RemoveAndDispose(ref imageSource);
                return;
            }

            var newFilePath = GetTachieFilePath(ip, fp, kuchipaku);
            if (isFirstUpdate || filePath != newFilePath)
            {
                isFirstUpdate = false;
                centeringEffect.SetInput(0, null, true);
                // Reset so that SetEmptyInput, if reached below, reapplies the empty bitmap
                // instead of returning early.
                isEmptyOutput = false;
                LoadTachieSourceFile(newFilePath);
                if (videoSource is not null)
                {
                    centeringEffect.SetInput(0, videoSource.Output, true);
                    centeringEffect.TransformMatrix = System.Numerics.Matrix3x2.Identity;
                }
                else if (imageSource is not null)
                {
                    var size = imageSource.Output.Size;
                    centeringEffect.SetInput(0, imageSource.Output, true);
                    // Shifts the image by half its size so its center sits at the origin. For
                    // example, a 400x600 image moves by (-200, -300).
                    centeringEffect.TransformMatrix = System.Numerics.Matrix3x2.CreateTranslation(-size.Width / 2, -size.Height / 2);
                }
                else
                {
                    SetEmptyInput();
                }
            }

            UpdateSource(tachieTime);

        }

        private ID2D1Bitmap? emptyBitmap;
        bool isEmptyOutput = false;
        /// <summary>
        /// Creates the 1x1 bitmap only once. The flag skips repeating the work on later frames.
        /// </summary>
        private void SetEmptyInput()
        {
            if (isEmptyOutput)
            {
                return;
            }
            if (emptyBitmap is null)
            {
                emptyBitmap = devices.DeviceContext.CreateEmptyBitmap(1, 1);
                disposer.Collect(emptyBitmap);
            }
            centeringEffect.SetInput(0, emptyBitmap, true);
            centeringEffect.TransformMatrix = System.Numerics.Matrix3x2.Identity;
            isEmptyOutput = true;
        }

        private static string? GetTachieFilePath(ItemParameter ip, FaceParameter? fp, double kuchipaku)
        {
            // The ?? operator skips only null, so an empty Face still wins over DefaultFace here.
            // When IsHiddenWhenNoSpeech is set, a kuchipaku of exactly -1 gives null, which shows
            // nothing.
            var newFilePath = fp?.Face ?? ip?.DefaultFace;
            if (ip.IsHiddenWhenNoSpeech && kuchipaku == -1)
            {
                newFilePath = null;
            }
            return newFilePath;
        }

        private void LoadTachieSourceFile(string? file)
        {
            // The path is stored before the existence check. A missing file is therefore not
            // retried every frame, only when the path changes.
            filePath = file;

            if (videoSource is not null) disposer.RemoveAndDispose(ref videoSource);
            if (imageSource is not null) disposer.RemoveAndDispose(ref imageSource);
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;

            var fileSettings = FileSettings.Default;
            var filetype = fileSettings.FileExtensions.GetFileType(file);
            // Video is tried first. If the video factory returns null, a file also flagged as an
            // image falls through to the image factory.
            if (filetype.HasFlag(FileType.Video))
            {
                videoSource = VideoFileSourceFactory.Create(devices, filePath);
                if (videoSource is not null)
                {
                    disposer.Collect(videoSource);
                    return;
                }
            }
            if (filetype.HasFlag(FileType.Image))
            {
                imageSource = ImageFileSourceFactory.Create(devices, filePath);
                if (imageSource is not null)
                {
                    disposer.Collect(imageSource);
                    return;
                }
            }
        }

        private void UpdateSource(TimeSpan tachieTime)
        {
            var time = tachieTime;
            // Loops the video. With a 4 s duration, 10 s of tachie time plays at 2 s. A zero
            // duration stays at 0, which avoids dividing by zero.
            videoSource?.Update(TimeSpan.FromTicks(videoSource.Duration.Ticks == 0 ? 0 : time.Ticks % videoSource.Duration.Ticks));
        }


        #region IDisposable

        bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The input is detached before the collector disposes the sources and the
                    // effect. The flag makes repeat calls do nothing.
                    centeringEffect?.SetInput(0, null, true);
                    disposer?.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }
        #endregion
    }
}
