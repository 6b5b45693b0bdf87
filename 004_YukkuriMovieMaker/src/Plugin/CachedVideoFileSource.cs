using Vortice.Direct2D1;
using YukkuriMovieMaker.Plugin.FileSource;

namespace YukkuriMovieMaker.Plugin
{
    /// <summary>
    /// A video source over a cached resource; disposing it hands the resource back to the cache of
    /// its devices under the file path.
    /// </summary>
    internal class CachedVideoFileSource(string filePath, VideoResource resource) : IVideoFileSource
    {
        bool disposed;

        public TimeSpan Duration => resource.Source.Duration;
        public ID2D1Image Output => resource.Source.Output;
        public void Update(TimeSpan time) => resource.Source.Update(time);
        public int GetFrameIndex(TimeSpan time) => resource.Source.GetFrameIndex(time);

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            resource.DevicesAndContext.CacheProvider.Collect(filePath, resource);
        }
    }
}
