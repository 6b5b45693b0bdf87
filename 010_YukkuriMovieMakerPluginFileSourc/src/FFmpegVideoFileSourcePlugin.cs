/*
 * Wraps a file in an FFmpeg-backed video source and returns it only if it reports itself readable.
 * Otherwise it disposes the instance and returns null.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public class FFmpegVideoFileSourcePlugin : IVideoFileSourcePlugin
    {
        public string Name => Texts.FFmpegVideoFileSourcePluginName;

        public IVideoFileSource? CreateVideoFileSource(IGraphicsDevicesAndContext devices, string filePath)
        {
            var videoFileSource = new FFmpegVideoFileSource(devices, filePath);
            if (videoFileSource.IsReadable)
                return videoFileSource;

            videoFileSource.Dispose();
            return null;
        }
    }
}
