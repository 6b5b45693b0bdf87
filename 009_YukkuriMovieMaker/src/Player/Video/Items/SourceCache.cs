/*
 * Pairs a file path with the video file source opened for it.
 */
using YukkuriMovieMaker.Plugin.FileSource;

namespace YukkuriMovieMaker.Player.Video.Items
{
    public class SourceCache(string filePath, IVideoFileSource source)
    {
        public string FilePath { get; } = filePath;
        public IVideoFileSource Source { get; } = source;
    }
}
