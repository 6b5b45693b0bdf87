// Stand-in for AWSSDK.Polly: the client, the request and response and the value types the Amazon
// Polly speaker uses. The cloud service is not available here: creating the client works,
// SynthesizeSpeechAsync throws NotSupportedException. Written from the project's callers.
using System.Net;
using Amazon.Polly.Model;

namespace Amazon.Polly
{
    public class PollyValue(string value)
    {
        public string Value { get; } = value;

        public override string ToString() => Value;
    }

    public sealed class TextType(string value) : PollyValue(value)
    {
        public static readonly TextType Text = new("text");
    }

    public sealed class OutputFormat(string value) : PollyValue(value)
    {
        public static readonly OutputFormat Mp3 = new("mp3");
    }

    public sealed class LanguageCode(string value) : PollyValue(value);

    public sealed class VoiceId(string value) : PollyValue(value);

    public sealed class Engine(string value) : PollyValue(value);

    /// <summary>
    /// Credentials and region are ignored here; the SDK client signs requests with them.
    /// </summary>
    public class AmazonPollyClient(string awsAccessKeyId, string awsSecretAccessKey, RegionEndpoint region) : IDisposable
    {
        /// <summary>
        /// Always throws NotSupportedException in this stub, unlike AWSSDK.Polly, which sends the
        /// request to Amazon Polly.
        /// </summary>
        public virtual Task<SynthesizeSpeechResponse> SynthesizeSpeechAsync(SynthesizeSpeechRequest request, CancellationToken cancellationToken = default) =>
            throw new NotSupportedException("Amazon Polly is not available in this build.");

        public void Dispose()
        {
        }
    }
}

namespace Amazon.Polly.Model
{
    public class SynthesizeSpeechRequest
    {
        public TextType? TextType { get; set; }
        public string? Text { get; set; }
        public OutputFormat? OutputFormat { get; set; }
        public LanguageCode? LanguageCode { get; set; }
        public VoiceId? VoiceId { get; set; }
        public Engine? Engine { get; set; }
    }

    public class SynthesizeSpeechResponse : IDisposable
    {
        public HttpStatusCode HttpStatusCode { get; set; }
        public Stream AudioStream { get; set; } = Stream.Null;

        public void Dispose() => AudioStream.Dispose();
    }
}
