/*
 * Creates an MFVideoFileSource for the given path and returns it only when it reports readable.
 * Otherwise the partly built source is disposed and null is returned.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation
{
    public class MFVideoFileSourcePlugin : IVideoFileSourcePlugin
    {
        public string Name => Texts.MFVideoFileSourcePluginName;

        public IVideoFileSource? CreateVideoFileSource(IGraphicsDevicesAndContext devices, string filePath)
        {
            var source = new MFVideoFileSource(devices, filePath);
            if (source.IsReadable)
            {
                return source;
            }
            else
            {
                source.Dispose();
                return null;
            }
        }
    }
}
