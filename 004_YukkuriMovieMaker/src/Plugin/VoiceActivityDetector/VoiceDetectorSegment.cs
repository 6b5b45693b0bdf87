namespace YukkuriMovieMaker.Plugin.VoiceActivityDetector
{
    /// <summary>A stretch of samples in which a voice was detected: its first sample and its length in samples.</summary>
    public record struct VoiceDetectorSegment(int Start, int Length);
}
