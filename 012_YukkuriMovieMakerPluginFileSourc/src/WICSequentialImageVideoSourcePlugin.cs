/*
 * Plugin entry that builds a WICSequentialImageVideoSource for the path and returns it only when
 * it reports itself readable; otherwise the source is disposed here and null is returned.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.FileSource.WIC
{
    internal class WICSequentialImageVideoSourcePlugin : IVideoFileSourcePlugin
    {
        public string Name => "連番画像動画読み込みプラグイン";

        public IVideoFileSource? CreateVideoFileSource(IGraphicsDevicesAndContext devices, string filePath)
        {
            var source = new WICSequentialImageVideoSource(devices, filePath);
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
