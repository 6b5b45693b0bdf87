/*
 * Plugin entry that builds a WICWebpVideoSource for the path and returns it only when its
 * constructor marked it readable; otherwise the source is disposed here and null is returned.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.WIC
{
    internal class WICWebpVideoSourcePlugin : IVideoFileSourcePlugin
    {
        public string Name => Texts.WICWebpVideoSourcePluginName;

        public IVideoFileSource? CreateVideoFileSource(IGraphicsDevicesAndContext devices, string filePath)
        {
            var source = new WICWebpVideoSource(devices, filePath);
            if (source.IsReadable)
                return source;
            else
            {
                source.Dispose();
                return null;
            }
        }
    }
}
