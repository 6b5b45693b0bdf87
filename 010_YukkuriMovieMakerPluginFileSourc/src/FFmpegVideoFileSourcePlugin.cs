using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public class FFmpegVideoFileSourcePlugin : IVideoFileSourcePlugin
    {
        public string Name => Texts.FFmpegVideoFileSourcePluginName;

        /// <summary>
        /// Always returns null, so this plugin never opens a video file.
        /// </summary>
        public IVideoFileSource? CreateVideoFileSource(IGraphicsDevicesAndContext devices, string filePath)
        {
            return null;
        }
    }
}
