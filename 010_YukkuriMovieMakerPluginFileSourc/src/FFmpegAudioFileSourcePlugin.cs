/*
 * Creates the FFmpeg audio source for a file and track, and returns it only if it opened readably;
 * otherwise it disposes the source and returns null.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public class FFmpegAudioFileSourcePlugin : IAudioFileSourcePlugin
    {
        public string Name => Resources.Localization.Texts.FFmpegAudioFileSourcePluginName;

        public IAudioFileSource? CreateAudioFileSource(string filePath, int audioTrackIndex)
        {
            var audioFileSource = new FFmpegAudioFileSource(filePath, audioTrackIndex);
            if (audioFileSource.IsReadable)
                return audioFileSource;

            audioFileSource.Dispose();
            return null;
        }
    }
}
