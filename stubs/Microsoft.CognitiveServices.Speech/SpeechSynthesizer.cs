// Stand-in for Microsoft.CognitiveServices.Speech: SpeechConfig, SpeechSynthesizer and its result as the
// Azure TTS speaker uses them. The cloud service is not available here: SpeakTextAsync throws
// NotSupportedException. Written from the project's callers.
namespace Microsoft.CognitiveServices.Speech
{
    public enum SpeechSynthesisOutputFormat
    {
        Riff16Khz16BitMonoPcm = 2,
        Audio16Khz128KBitRateMonoMp3 = 4,
        Riff24Khz16BitMonoPcm = 8,
        Audio48Khz192KBitRateMonoMp3 = 22,
        Riff48Khz16BitMonoPcm = 21,
    }

    public class SpeechConfig
    {
        public string Region { get; }
        public string SpeechSynthesisVoiceName { get; set; } = "";
        public SpeechSynthesisOutputFormat OutputFormat { get; private set; }

        SpeechConfig(string region)
        {
            Region = region;
        }

        /// <summary>
        /// The subscription key is dropped here, while the Speech SDK's config keeps it to
        /// authenticate requests.
        /// </summary>
        public static SpeechConfig FromSubscription(string subscriptionKey, string region) => new(region);

        public void SetSpeechSynthesisOutputFormat(SpeechSynthesisOutputFormat format) => OutputFormat = format;
    }

    public enum ResultReason
    {
        Canceled = 1,
        SynthesizingAudioCompleted = 9,
    }

    public enum CancellationReason
    {
        Error = 1,
        EndOfStream = 2,
        CancelledByUser = 3,
    }

    public class SpeechSynthesisResult
    {
        public ResultReason Reason { get; init; }
        public byte[] AudioData { get; init; } = [];
    }

    public class SpeechSynthesisCancellationDetails
    {
        public CancellationReason Reason { get; init; }
        public string ErrorDetails { get; init; } = "";

        /// <summary>
        /// Always Error with empty details here, whatever the result holds.
        /// </summary>
        public static SpeechSynthesisCancellationDetails FromResult(SpeechSynthesisResult result) => new() { Reason = CancellationReason.Error };
    }

    public sealed class SpeechSynthesizer : IDisposable
    {
        public SpeechSynthesizer(SpeechConfig speechConfig)
        {
        }

        public Task<SpeechSynthesisResult> SpeakTextAsync(string text) =>
            throw new NotSupportedException("Microsoft Azure Text-to-Speech is not available in this build.");

        public void Dispose()
        {
        }
    }
}
