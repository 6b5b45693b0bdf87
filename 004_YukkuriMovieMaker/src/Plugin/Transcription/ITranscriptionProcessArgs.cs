/*
 * Inputs for one transcription run: a factory for the audio stream and a progress reporter.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio.Effects;

namespace YukkuriMovieMaker.Plugin.Transcription;

public interface ITranscriptionProcessArgs
{
    IAudioStream CreateAudioStream();

    ProgressMessage ProgressMessage {
        get;
    }
}
