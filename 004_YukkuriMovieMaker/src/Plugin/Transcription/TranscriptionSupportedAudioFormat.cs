namespace YukkuriMovieMaker.Plugin.Transcription
{
    /// <summary>The audio a transcription plug-in takes; null means any sample rate / any channel count.</summary>
    public record TranscriptionSupportedAudioFormat(int? SampleRate, int? Channels);
}
