/*
 * Observable settings object that creates IVoiceActivityDetector instances.
 */
using System.ComponentModel;

namespace YukkuriMovieMaker.Plugin.VoiceActivityDetector
{
    public interface IVoiceActivityDetectorParameter : INotifyPropertyChanged
    {
        IVoiceActivityDetector CreateDetector();
    }
}
