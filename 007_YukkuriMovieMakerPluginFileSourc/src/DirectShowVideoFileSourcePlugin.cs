/*
 * Plugin entry that creates a DirectShow source for a file and returns it only when it is
 * readable.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.DirectShow
{
    public class DirectShowVideoFileSourcePlugin : IVideoFileSourcePlugin
    {
        public string Name => Texts.DirectShowVideoFileSourcePluginName;

        public IVideoFileSource? CreateVideoFileSource(IGraphicsDevicesAndContext devices, string filePath)
        {
            var source = new DirectShowVideoFileSource(devices, filePath);
            if (source.IsReadable)
            {
                return source;
            }
            // An unreadable source is disposed here, and null is returned.
            source.Dispose();
            return null;
        }
    }
}
