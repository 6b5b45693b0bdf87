/*
 * Synthesizes speech with Google Cloud Text-to-Speech for a single voice whose name serves as ID,
 * display name and request voice name, and writes the MP3 bytes to the given path. The constructor
 * chooses English text for voices named with an "en-" prefix and reading kana for all others.
 * CreateVoiceAsync returns null without any network call when the parameter is of another type or
 * the key JSON path setting is blank or points to no file. Otherwise it loads credentials from
 * that key file, builds a client, derives the language code from the voice name and writes the
 * response audio, all while holding a semaphore shared by every instance.
 */
using Google.Apis.Auth.OAuth2;
using Google.Cloud.TextToSpeech.V1;
using System.IO;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// Google CloudのText-to-Speech
    /// </summary>
    partial class GoogleTTSVoiceSpeaker : IVoiceSpeaker
    {
        public GoogleTTSVoiceSpeaker(string speaker)
        {
            ID = speaker;

            // Case is ignored, so "en-US-Wavenet-D" and "EN-us-..." both get 英語, while "ja-JP-..."
            // gets よみがな.
            Format = speaker.StartsWith("en-", StringComparison.OrdinalIgnoreCase) ? SupportedTextFormat.英語 : SupportedTextFormat.よみがな;
        }

        public string? EngineName => "Google Cloud";

        public string SpeakerName => ID;

        public string API => "GoogleCloud";

        public bool IsVoiceDataCachingRequired { get; } = true;
        public IVoiceLicense? License => null;
        public IVoiceResource? Resource => null;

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

        public IVoiceParameter? MigrateParameter(IVoiceParameter currentParameter)
        {
            // A parameter of any other type, such as one saved under another engine, is replaced
            // by fresh defaults, while a matching one is kept as is.
            return currentParameter switch
            {
                GoogleTTSVoiceParameter => currentParameter,
                _ => CreateVoiceParameter(),
            };
        }

        /// <summary>
        /// Being static with a count of 1, it lets only one synthesis run at a time across all
        /// Google voices.
        /// </summary>
        static readonly SemaphoreSlim semaphore = new(1);

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not GoogleTTSVoiceParameter voiceParameter ||
                string.IsNullOrWhiteSpace(GoogleTTSSettings.Default.KeyJsonPath) ||
                !File.Exists(GoogleTTSSettings.Default.KeyJsonPath))
                return null;

            // The wait sits outside the try block so that Release in finally only runs after the
            // semaphore was acquired.
            await semaphore.WaitAsync();
            try
            {
                var cancellationTokenSource = new CancellationTokenSource();
                // Credentials and client are built anew on each call, so a change to the key path
                // setting takes effect on the next synthesis.
                var credential = await GoogleCredential.FromFileAsync(GoogleTTSSettings.Default.KeyJsonPath, cancellationTokenSource.Token);

                // Instantiates a client
                TextToSpeechClient client = await new TextToSpeechClientBuilder
                {
                    Credential = credential
                }.BuildAsync();

                // The input to be synthesized, can be provided as text or SSML.
                var input = new SynthesisInput
                {
                    Text = text,
                };

                // Build the voice request, select the language code ("en-US") and the voice name
                var voice = new VoiceSelectionParams
                {
                    LanguageCode = LanguageCodeRegex().Match(ID).Groups[1].Value,
                    Name = ID
                };

                // Specify the type of audio file.
                var audioConfig = new AudioConfig
                {
                    AudioEncoding = AudioEncoding.Mp3,
                    SpeakingRate = voiceParameter.Speed / 100.0,
                    Pitch = voiceParameter.Pitch,
                };

                // Speed is divided by 100 for the rate, so 100 sends 1.0 and 150 sends 1.5, and
                // Pitch is passed unchanged.
                var response = await client.SynthesizeSpeechAsync(input, voice, audioConfig);

                // The response's audio_content is binary.
                using var output = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                // FileMode.Create replaces any existing file at the path, and the write happens
                // while the semaphore is still held.
                response.AudioContent.WriteTo(output);
            }
            finally
            {
                // Releasing in finally keeps a failed credential load or request from blocking
                // every later call.
                semaphore.Release();
            }
            return null;
        }

        /// <summary>
        /// Captures the first two letter runs joined by a hyphen when another hyphen follows:
        /// "en-US-Wavenet-D" gives "en-US"; with no match the language code is an empty string.
        /// </summary>
        [GeneratedRegex("([a-zA-Z]+-[a-zA-Z]+)-")]
        private static partial Regex LanguageCodeRegex();
    }
}
