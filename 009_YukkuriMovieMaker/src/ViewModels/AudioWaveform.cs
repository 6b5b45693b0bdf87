/*
 * Builds the waveform strip for one audio item of a given size. LoadAsync draws any range of pixel
 * columns into a frozen BGRA bitmap on a pool thread. The first call reads the whole sound once
 * through ReadPeaks and keeps the per-column peaks in peaks, so later calls for other ranges only
 * draw. ReadPeaks finds the timeline that contains the item and creates the item's audio source in
 * a scene built from it.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// The waveform drawn behind an audio item on the timeline: the item's sound is read through
    /// its own audio source and each pixel column shows the peak of its share of the duration.
    /// </summary>
    internal sealed class AudioWaveform(Scenes scenes, IAudioItem item, TimeSpan duration, int width, int height, int fps)
    {
        /// <summary>
        /// Semi-transparent white (alpha 160 of 255).
        /// </summary>
        static readonly Color WaveColor = Color.FromArgb(160, 255, 255, 255);

        /// <summary>
        /// Peak magnitude per column, width entries. It stays null until a read succeeds, so a
        /// failed read is retried on the next LoadAsync.
        /// </summary>
        float[]? peaks;

        /// <summary>
        /// Draws the columns from columns.from to columns.to (inclusive). Returns false when the
        /// item has no timeline, no sound or no area to draw.
        /// </summary>
        public Task<(bool, BitmapSource)> LoadAsync((int from, int to) columns, CancellationToken token)
        {
            return Task.Run(() =>
            {
                // A 1×1 transparent bitmap paired with false, returned for every case that draws
                // nothing.
                var empty = (false, BitmapSource.Create(1, 1, 96, 96, PixelFormats.Bgra32, null, new byte[4], 4));
                if (width <= 0 || height <= 0 || columns.to < columns.from)
                    return empty;
                peaks ??= ReadPeaks(token);
                if (peaks is null)
                    return empty;

                // Out-of-range requests are clamped into the strip. For example, width 100 and
                // columns (90, 120) draw 90 to 99, so w is 10.
                var from = Math.Clamp(columns.from, 0, width - 1);
                var to = Math.Clamp(columns.to, from, width - 1);
                var w = to - from + 1;
                var pixels = new byte[w * height * 4];
                var center = height / 2;
                for (int x = 0; x < w; x++)
                {
                    token.ThrowIfCancellationRequested();
                    // Peaks above 1 are capped, and the bar reaches half × 2 + 1 rows around the
                    // centre. For example, height 41 (centre 20) and peak 0.5 give half 10, rows
                    // 10 to 30.
                    var half = (int)Math.Round(Math.Min(1f, peaks[from + x]) * center);
                    // half never exceeds center, so the bar never starts above row 0. The Min
                    // clips the bottom row on even heights, for example height 40 and peak 1
                    // giving rows 0 to 39.
                    for (int y = center - half; y <= Math.Min(height - 1, center + half); y++)
                    {
                        // Row-major with a stride of w × 4 bytes, channels in B, G, R, A order as
                        // Bgra32 stores them.
                        var i = (y * w + x) * 4;
                        pixels[i] = WaveColor.B;
                        pixels[i + 1] = WaveColor.G;
                        pixels[i + 2] = WaveColor.R;
                        pixels[i + 3] = WaveColor.A;
                    }
                }
                var bitmap = BitmapSource.Create(w, height, 96, 96, PixelFormats.Bgra32, null, pixels, w * 4);
                // Frozen so the UI thread can use a bitmap created on a pool thread.
                bitmap.Freeze();
                return (true, bitmap);
            }, token);
        }

        float[]? ReadPeaks(CancellationToken token)
        {
            // The item's scene is the first timeline listing it; an item on none, or a
            // non-positive fps, gives no waveform.
            var timeline = scenes.Timelines.FirstOrDefault(t => t.Items.Contains(item));
            if (timeline is null || fps <= 0)
                return null;
            using var source = item.CreateAudioSource(new Scene(timeline, scenes, []));
            // The length read is the source's own duration or the item's duration, whichever is
            // shorter; zero or less gives no waveform.
            var total = Math.Min(source.Duration, source.TimeToPosition(duration));
            if (total <= 0)
                return null;

            // Positions count floats: two per stereo frame.
            var result = new float[width];
            // Room for 4096 samples per channel.
            var buffer = new float[4096 * AudioStreamBase.Channel];
            long position = 0;
            while (position < total)
            {
                token.ThrowIfCancellationRequested();
                // Never asks past total, so audio beyond the item's duration is not read; a read
                // of zero ends early with the remaining columns left at 0.
                var read = source.Read(buffer, 0, (int)Math.Min(buffer.Length, total - position));
                if (read <= 0)
                    break;
                for (int i = 0; i < read; i++)
                {
                    // Maps each float to its column in proportion; for example, total 88200 and
                    // width 100 put 882 floats in each column. The arithmetic is in long, so large
                    // positions do not overflow.
                    var column = (int)((position + i) * width / total);
                    var value = Math.Abs(buffer[i]);
                    // Keeps the largest absolute value per column.
                    if (column < width && result[column] < value)
                        result[column] = value;
                }
                position += read;
            }
            return result;
        }
    }
}
