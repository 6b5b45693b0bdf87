/*
 * Creates an Mp3FileSource only for an existing path that ends in .mp3, ignoring case; any other
 * path gives null.
 */
using System.IO;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Plugin.FileSource.Mp3
{
    public class Mp3FileSourcePlugin : IAudioFileSourcePlugin
    {
        public string Name => "MP3 File Source";

        public IAudioFileSource? CreateAudioFileSource(string filePath, int audioTrackIndex)
        {
            // Any exception while opening, including the refusal of clips under one second, is
            // turned into null instead of reaching the caller.
            try
            {
                if (filePath != null
                    && filePath.EndsWith(".mp3", StringComparison.OrdinalIgnoreCase)
                    && File.Exists(filePath))
                {
                    return new Mp3FileSource(filePath);
                }
            }
            catch
            {
                return null;
            }
            return null;
        }
    }
}
