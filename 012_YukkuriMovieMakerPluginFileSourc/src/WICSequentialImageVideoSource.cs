/*
 * Plays a numbered run of image files as a video at a fixed 60 frames per second. The constructor
 * reads the trailing number of the chosen file's name, gathers the files in the same folder with
 * the same prefix and extension whose numbers follow on without a gap, and sets Duration from
 * their count. Update turns a time into a frame index, loads that frame's image through
 * ImageFileSourceFactory and feeds it to a centering affine transform whose output is the fixed
 * Output. The disposer owns the effect, its output, the empty bitmap and the current frame source.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using Size = Vortice.Mathematics.Size;

namespace YukkuriMovieMaker.Plugin.FileSource.WIC
{
    internal partial class WICSequentialImageVideoSource : IVideoFileSource
    {
        private readonly DisposeCollector disposer = new DisposeCollector();
        private readonly IGraphicsDevicesAndContext devices;
        private readonly int fps;
        private readonly string[] frames;
        private int currentFrame = -1;
        private readonly ID2D1Bitmap1 emptyBitmap;
        private IImageFileSource? source;
        private readonly AffineTransform2D centeringEffect;
        private bool disposedValue;
        public bool IsReadable { get; set; } = false;
        public TimeSpan Duration { get; set; }

        public ID2D1Image Output { get; }

        public WICSequentialImageVideoSource(
            IGraphicsDevicesAndContext devices,
            string path)
        {
            this.devices = devices;
            fps = 60;

            // Only an existing path that the file settings do not classify as audio is considered.
            if (!string.IsNullOrWhiteSpace(path) && File.Exists(path) && !SettingsBase<FileSettings>.Default.FileExtensions.GetFileType(path).HasFlag(FileType.Audio))
            {
                if (TryGetIndex(path, out int index))
                {
                    frames = GetFrameFiles(path, index).ToArray();
                    // Duration is set before the empty check, so a run with no frames reports zero
                    // length and stays unreadable.
                    Duration = FrameTime.FrameToTime(frames.Length, fps);
                    if (frames.Length == 0)
                    {
                        return;
                    }

                    centeringEffect = new(devices.DeviceContext);
                    disposer.Collect(centeringEffect);
                    emptyBitmap = devices.DeviceContext.CreateEmptyBitmap(1, 1, BitmapOptions.Target, Format.B8G8R8A8_UNorm, 4);
                    disposer.Collect(emptyBitmap);
                    var centeringEffectOutput = centeringEffect.Output;
                    disposer.Collect(centeringEffectOutput);
                    Output = centeringEffectOutput;


                    // The first frame is opened only to confirm it loads, then released at once;
                    // Update loads its own copy.
                    using (var source = ImageFileSourceFactory.Create(devices, frames[0]))
                    {
                        if (source is null)
                        {
                            return;
                        }

                        IsReadable = true;
                    }
                }
            }
        }

        static bool TryGetIndex(string filePath, out int index)
        {
            string filename = Path.GetFileNameWithoutExtension(filePath);
            var match = TailNumberRegex().Match(filename);
            index = 0;
            // For "img0012" the regex matches "0012", giving index 12; a name with no trailing
            // digits, or digits too large for int, returns false.
            return match.Success && int.TryParse(match.Value, out index);
        }

        [GeneratedRegex("[0-9]+$")]
        private static partial Regex TailNumberRegex();

        static IEnumerable<string> GetFrameFiles(string baseFilePath, int startIndex)
        {
            string dir = Path.GetDirectoryName(baseFilePath)!;
            string filename = Path.GetFileNameWithoutExtension(baseFilePath);
            string ext = Path.GetExtension(baseFilePath);
            // Stripping the digits turns "img0012" into "img", so the search pattern becomes
            // "img*.png".
            filename = TailNumberRegex().Replace(filename, "");
            string dirAndName = dir + Path.DirectorySeparatorChar + filename;

            var files =
                Directory.GetFiles(
                        dir,
                        filename + "*" + ext
                    )
                .Select(x =>
                {
                    // The text between the prefix and the extension is parsed, so "…\img0013.png"
                    // yields 13, while "img_a.png" fails and is dropped.
                    bool r = int.TryParse(x.AsSpan(dirAndName.Length, x.Length - ext.Length - dirAndName.Length), out int n);
                    if (!r)
                    {
                        n = 0;
                    }

                    return (path: x, parsed: r, n);
                })
                .Where(x => x.parsed)
                .OrderBy(x => x.n)
                .SkipWhile(x => x.n < startIndex);

            // TakeWhile keeps files only while their numbers rise by exactly one, so 12, 13, 15
            // yields 12 and 13; a second file with the same number, such as img12 beside img012,
            // also ends the run.
            int currentIndex = startIndex;
            return files.TakeWhile(x => x.n == currentIndex++).Select(x => x.path);
        }

        public int GetFrameIndex(TimeSpan time) => FrameTime.TimeToFrame(time, fps);

        public void Update(TimeSpan time)
        {
            int index = GetFrameIndex(time);

            // Repeated calls within one frame keep the loaded image instead of reopening the file.
            if (currentFrame == index)
            {
                return;
            }

            currentFrame = index;

            if (source is not null)
            {
                disposer.RemoveAndDispose(ref source);
            }

            // Clamping holds the first frame for times before the start and the last frame for
            // times past the end.
            source = ImageFileSourceFactory.Create(devices, frames[Math.Clamp(index, 0, frames.Length - 1)]);
            if (source is not null)
            {
                disposer.Collect(source);
            }

            var output = source?.Output;

            if (output is null)
            {
                // 黒扱いになってしまうので、emptyBitmapを設定して透明扱いにする
                centeringEffect.SetInput(0, emptyBitmap, true);
                // The 1×1 transparent bitmap stays untranslated at the origin.
                centeringEffect.TransformMatrix = Matrix3x2.Identity;
                return;
            }

            centeringEffect.SetInput(0, output, true);
            Size size = output.Size;
            // Shifting by half the size centers the image on the origin, e.g. 1920×1080 moves by
            // (-960, -540).
            centeringEffect.TransformMatrix = Matrix3x2.CreateTranslation(-size.Width / 2, -size.Height / 2);
        }

        private void ClearEffectChain()
        {
            // The effect is created only when frames were found, hence the null check.
            centeringEffect?.SetInput(0, null, true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Later calls do nothing once the resources have been released.
            if (!disposedValue)
            {
                // マネージド状態を破棄します (マネージド オブジェクト)
                ClearEffectChain();
                disposer.Dispose();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
