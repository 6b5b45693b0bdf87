using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Plugin
{
    /// <summary>
    /// An image source over a cached bitmap; disposing it hands the bitmap back to the cache of its
    /// devices under the file path, so the next open of the same file reuses it.
    /// </summary>
    internal class CachedImageFileSource(string filePath, BitmapResource resource) : IImageFileSource
    {
        bool disposed;

        public ID2D1Bitmap Output => resource.Bitmap;

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            resource.DevicesAndContext.CacheProvider.Collect(filePath, resource);
        }
    }
}
