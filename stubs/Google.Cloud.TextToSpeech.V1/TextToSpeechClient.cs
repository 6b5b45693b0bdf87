// Stand-in for Google.Cloud.TextToSpeech.V1: the client builder, the request types and the response
// the Google TTS speaker uses. The cloud service is not available here: building the client works,
// SynthesizeSpeechAsync throws NotSupportedException. Written from the project's callers.
using Google.Apis.Auth.OAuth2;
using Google.Protobuf;

namespace Google.Cloud.TextToSpeech.V1
{
    public enum AudioEncoding
    {
        Unspecified = 0,
        Linear16 = 1,
        Mp3 = 2,
        OggOpus = 3,
        Mulaw = 5,
        Alaw = 6,
    }

    public sealed class SynthesisInput
    {
        public string Text { get; set; } = "";
    }

    public sealed class VoiceSelectionParams
    {
        public string LanguageCode { get; set; } = "";
        public string Name { get; set; } = "";
    }

    public sealed class AudioConfig
    {
        public AudioEncoding AudioEncoding { get; set; }
        public double SpeakingRate { get; set; }
        public double Pitch { get; set; }
    }

    public sealed class SynthesizeSpeechResponse
    {
        public ByteString AudioContent { get; set; } = ByteString.Empty;
    }

    public sealed class TextToSpeechClientBuilder
    {
        public ICredential? Credential { get; set; }

        public Task<TextToSpeechClient> BuildAsync(CancellationToken cancellationToken = default) => Task.FromResult(new TextToSpeechClient());
    }

    public class TextToSpeechClient
    {
        internal TextToSpeechClient()
        {
        }

        public virtual Task<SynthesizeSpeechResponse> SynthesizeSpeechAsync(SynthesisInput input, VoiceSelectionParams voice, AudioConfig audioConfig) =>
            throw new NotSupportedException("Google Cloud Text-to-Speech is not available in this build.");
    }
}
