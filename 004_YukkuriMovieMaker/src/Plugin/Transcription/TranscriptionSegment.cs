/*
 * Holds one transcribed span of text with its start and end times, and all three values must be
 * set when the object is created.
 */
namespace YukkuriMovieMaker.Plugin.Transcription
{
    public class TranscriptionSegment
    {
        public required TimeSpan Start { get; set; }
        public required TimeSpan End { get; set; }
        public required string Text { get; set; }
    }
}
