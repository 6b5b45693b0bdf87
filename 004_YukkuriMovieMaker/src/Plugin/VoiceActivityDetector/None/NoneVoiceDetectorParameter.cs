/*
 * Parameter object for the no-detection option. It has no settings, and each CreateDetector call
 * returns a new NoneVoiceDetector.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.VoiceActivityDetector.None
{
    public class NoneVoiceDetectorParameter : Bindable, IVoiceActivityDetectorParameter
    {
        public IVoiceActivityDetector CreateDetector()
        {
            return new NoneVoiceDetector();
        }
    }
}
