/*
 * Plugin entry point that creates the parameter object from which detectors are made.
 */
namespace YukkuriMovieMaker.Plugin.VoiceActivityDetector
{
    public interface IVoiceActivityDetectorPlugin : IPlugin
    {
        IVoiceActivityDetectorParameter CreateParameter();
    }
}
