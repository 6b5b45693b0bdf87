/*
 * Asks each audio file source plug-in in turn to open a file's track and returns the first
 * non-null result, or null when none can.
 */
using YukkuriMovieMaker.Plugin.FileSource;

namespace YukkuriMovieMaker.Plugin
{
    public static class AudioFileSourceFactory
    {
        public static IAudioFileSource? Create(string filePath, int audioTrackIndex)
        {
            foreach (var source in PluginLoader.AudioFileSourcePlugins)
            {
                var result = source.CreateAudioFileSource(filePath, audioTrackIndex);
                if (result is not null)
                {
                    return result;
                }
            }
            return null;
        }
    }
}
