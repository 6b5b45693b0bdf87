using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Builds the small square-ish thumbnails of file lists: decode, crop away transparent edges,
    /// keep the top square of a portrait picture, scale down and copy into a frozen bitmap.
    /// </summary>
    public static class ShellThumbnail
    {
        /// <summary>
        /// Decodes the file at most decodeSize pixels wide and makes a thumbnail of size pixels.
        /// Null when the file is missing or is not a picture WPF can decode.
        /// </summary>
        public static Task<BitmapSource?> LoadCroppedThumbnailAsync(string? filePath, int decodeSize, int size)
        {
            return Task.Run<BitmapSource?>(() =>
            {
                if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                    return null;
                try
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.DecodePixelWidth = decodeSize;
                    image.UriSource = new Uri(filePath);
                    image.EndInit();
                    image.Freeze();
                    var thumbnail = ApplyThumbnailEffect(image, size, false);
                    thumbnail.Freeze();
                    return thumbnail;
                }
                catch
                {
                    return null;
                }
            });
        }

        public static BitmapSource ApplyThumbnailEffect(BitmapSource source, int size, bool onlyFullyOpaque)
        {
            return MemoryOptimize(Resize(CropIfPortrait(CropOpaqueRect(source, onlyFullyOpaque)), size));
        }

        /// <summary>
        /// Crops to the smallest rectangle holding every visible pixel (alpha above 0, or alpha 255
        /// when onlyFullyOpaque). A fully transparent picture is returned as it is.
        /// </summary>
        public static BitmapSource CropOpaqueRect(BitmapSource source, bool onlyFullyOpaque)
        {
            var bgra = source.Format == PixelFormats.Bgra32 ? source : new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            int width = bgra.PixelWidth, height = bgra.PixelHeight, stride = width * 4;
            var pixels = new byte[stride * height];
            bgra.CopyPixels(pixels, stride, 0);
            int threshold = onlyFullyOpaque ? 254 : 0;
            int left = width, top = height, right = -1, bottom = -1;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (pixels[y * stride + x * 4 + 3] > threshold)
                    {
                        if (x < left) left = x;
                        if (x > right) right = x;
                        if (y < top) top = y;
                        if (y > bottom) bottom = y;
                    }
                }
            }
            if (right < 0)
                return source;
            if (left == 0 && top == 0 && right == width - 1 && bottom == height - 1)
                return source;
            return new CroppedBitmap(source, new Int32Rect(left, top, right - left + 1, bottom - top + 1));
        }

        /// <summary>A picture taller than wide keeps only its top square (where a face usually is).</summary>
        public static BitmapSource CropIfPortrait(BitmapSource source)
        {
            if (source.PixelHeight <= source.PixelWidth)
                return source;
            return new CroppedBitmap(source, new Int32Rect(0, 0, source.PixelWidth, source.PixelWidth));
        }

        /// <summary>Scales so that the longer side is size pixels.</summary>
        public static BitmapSource Resize(BitmapSource source, int size)
        {
            var longer = Math.Max(source.PixelWidth, source.PixelHeight);
            if (longer <= 0 || size <= 0 || longer == size)
                return source;
            var scale = (double)size / longer;
            return new TransformedBitmap(source, new ScaleTransform(scale, scale));
        }

        /// <summary>Copies the pixels into a new frozen bitmap, so the decoder and the chain of crops can be freed.</summary>
        public static BitmapSource MemoryOptimize(BitmapSource source)
        {
            var bgra = source.Format == PixelFormats.Bgra32 ? source : new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            int stride = bgra.PixelWidth * 4;
            var pixels = new byte[stride * bgra.PixelHeight];
            bgra.CopyPixels(pixels, stride, 0);
            var result = BitmapSource.Create(bgra.PixelWidth, bgra.PixelHeight, source.DpiX, source.DpiY, PixelFormats.Bgra32, null, pixels, stride);
            result.Freeze();
            return result;
        }
    }
}
