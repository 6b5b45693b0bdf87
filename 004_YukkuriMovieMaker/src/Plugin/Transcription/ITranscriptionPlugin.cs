/*
 * A transcription plug-in offers a settings view and names the audio format it accepts. It streams
 * recognized segments asynchronously, cancellable through a token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace YukkuriMovieMaker.Plugin.Transcription;

public interface ITranscriptionPlugin : IPlugin
{
    UIElement CreateSettingsView();
    TranscriptionSupportedAudioFormat GetSupportedAudioFormat();
    IAsyncEnumerable<TranscriptionSegment> ProcessAsync(ITranscriptionProcessArgs args, CancellationToken token);
}
