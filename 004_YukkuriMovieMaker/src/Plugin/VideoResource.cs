using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource;

namespace YukkuriMovieMaker.Plugin
{
    /// <summary>
    /// A plug-in's video source together with the devices and context it draws on; it owns both.
    /// </summary>
    internal class VideoResource(IGraphicsDevicesAndContext devicesAndContext, IVideoFileSource source) : IDisposable
    {
        bool disposed;

        public IGraphicsDevicesAndContext DevicesAndContext { get; } = devicesAndContext;
        public IVideoFileSource Source { get; } = source;

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            Source.Dispose();
            DevicesAndContext.Dispose();
        }
    }
}
