/*
 * Synthesizes text into an MP3 file through Google Cloud Text-to-Speech. ID is a full voice name,
 * and its first two hyphen-separated parts supply both the language code and whether
 * English-format text is expected. Each call reads the key path from GoogleTTSSettings and builds
 * a fresh credential and client, so a changed key applies on the next call. A static semaphore
 * shared by all instances lets only one request run at a time. The result is always a null
 * pronunciation, and the audio goes only to filePath.
 */
using Google.Cloud.TextToSpeech.V1;
using System.IO;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    internal partial class GoogleTTSVoiceSpeaker : IVoiceSpeaker
    {
        public string ID { get; }
        public SupportedTextFormat Format { get; }
        public string? EngineName => "Google Cloud";
        public string SpeakerName => ID;
        public string API => "GoogleCloud";
        public bool IsVoiceDataCachingRequired => true;
        public IVoiceLicense? License => null;
        public IVoiceResource? Resource => null;

        /// <summary>
        /// Static and created with a count of 1, so calls from every GoogleTTSVoiceSpeaker instance
        /// queue behind one another.
        /// </summary>
        static readonly SemaphoreSlim semaphore = new(1);

        public GoogleTTSVoiceSpeaker(string speaker)
        {
            ID = speaker;
            // For example, "en-US-Wavenet-D" selects English and "ja-JP-Neural2-B" selects Text.
            // The prefix test ignores case.
            Format = speaker.StartsWith("en-", StringComparison.OrdinalIgnoreCase) ? SupportedTextFormat.English : SupportedTextFormat.Text;
        }

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotImplementedException();
        }

        public IVoiceParameter? CreateVoiceParameter()
        {
            return new GoogleTTSVoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }
        public IVoiceParameter? MigrateParameter(IVoiceParameter? currentParameter)
        {
            return currentParameter is GoogleTTSVoiceParameter ? currentParameter : CreateVoiceParameter();
        }
        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter? parameter, string filePath)
        {
            // Returns null without writing anything when the parameter has the wrong type, the key
            // path is blank, or the key file is missing. No exception is thrown in these cases.
            if (parameter is not GoogleTTSVoiceParameter voiceParameter
                || string.IsNullOrWhiteSpace(GoogleTTSSettings.Default.KeyJsonPath)
                || !File.Exists(GoogleTTSSettings.Default.KeyJsonPath))
            {
                return null;
            }

            // The wait comes before the try so the finally block releases only a slot that was
            // actually acquired.
            await semaphore.WaitAsync();
            try
            {
                var source = new CancellationTokenSource();
                var credential = await Google.Apis.Auth.OAuth2.CredentialFactory.FromFileAsync<Google.Apis.Auth.OAuth2.ServiceCredential>(
                    GoogleTTSSettings.Default.KeyJsonPath,
                    source.Token);
                TextToSpeechClient client = await new TextToSpeechClientBuilder
                {
                    Credential = credential
                }.BuildAsync();
                var synthesisInput = new SynthesisInput
                {
                    Text = text
                };
                var voiceSelection = new VoiceSelectionParams
                {
                    LanguageCode = LanguageCodeRegex().Match(ID).Groups[1].Value,
                    Name = ID
                };
                var audioConfig = new AudioConfig
                {
                    AudioEncoding = AudioEncoding.Mp3,
                    SpeakingRate = voiceParameter.Speed / 100.0,
                    Pitch = voiceParameter.Pitch,
                };

                var response = await client.SynthesizeSpeechAsync(synthesisInput, voiceSelection, audioConfig);
                // FileMode.Create truncates any existing file at filePath before the MP3 bytes are
                // written.
                using (var fileStream = new FileStream(filePath, System.IO.FileMode.Create, FileAccess.Write))
                {
                    response.AudioContent.WriteTo(fileStream);
                }
            }
            finally
            {
                // The release runs even when loading the credential or calling the API throws, so
                // later calls are not blocked.
                semaphore.Release();
            }
            return null;
        }

        [GeneratedRegex("([a-zA-Z]+-[a-zA-Z]+)-")]
        private static partial Regex LanguageCodeRegex();
    }
}
