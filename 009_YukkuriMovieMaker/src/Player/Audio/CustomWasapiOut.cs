using NAudio.CoreAudioApi;
using NAudio.Wave;

namespace YukkuriMovieMaker.Player.Audio;

/// <summary>
/// NAudio's WASAPI output on the default render device, as WSAPIAudioRenderer opens it.
/// </summary>
class CustomWasapiOut(AudioClientShareMode shareMode, int latency) : WasapiOut(shareMode, latency)
{
}
