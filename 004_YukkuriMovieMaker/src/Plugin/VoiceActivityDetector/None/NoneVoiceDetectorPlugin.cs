/*
 * Registers the no-detection voice activity option, taking its display name from localized texts
 * and creating a new parameter object on each request.
 */
namespace YukkuriMovieMaker.Plugin.VoiceActivityDetector.None
{
    public class NoneVoiceDetectorPlugin : IVoiceActivityDetectorPlugin
    {
        public string Name => Plugin.Transcription.VAD.None.Texts.None;

        public IVoiceActivityDetectorParameter CreateParameter()
        {
            return new NoneVoiceDetectorParameter();
        }
    }
}
