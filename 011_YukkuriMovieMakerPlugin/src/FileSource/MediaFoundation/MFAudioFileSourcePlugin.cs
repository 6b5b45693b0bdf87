/*
 * Builds a Media Foundation audio reader for the given file and track and returns it only when it
 * reports itself readable. An unreadable reader is disposed, and null is returned instead.
 */
using YukkuriMovieMaker.Plugin.FileSource.FFmpeg;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation
{
    public class MFAudioFileSourcePlugin : IAudioFileSourcePlugin
    {
        public string Name => Texts.MFAudioFileSourcePluginName;

        public IAudioFileSource? CreateAudioFileSource(string filePath, int audioTrackIndex)
        {
            var r = new MFAudioFileSource(filePath, audioTrackIndex);
            if (r.IsReadable)
            {
                return r;
            }

            r.Dispose();
            return null;
        }
    }
}
