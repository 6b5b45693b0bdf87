/*
 * Hands out a WICGifVideoSource only when its constructor marked it readable; otherwise the source
 * is disposed at once and null is returned.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.WIC
{
    internal class WICGifVideoSourcePlugin : IVideoFileSourcePlugin
    {
        public string Name => Texts.WICGifVideoSourcePluginName;

        public IVideoFileSource? CreateVideoFileSource(IGraphicsDevicesAndContext devices, string filePath)
        {
            var source = new WICGifVideoSource(devices, filePath);
            if (source.IsReadable)
                return source;
            // A source that is not returned is disposed here.
            source.Dispose();
            return null;
        }
    }
}
