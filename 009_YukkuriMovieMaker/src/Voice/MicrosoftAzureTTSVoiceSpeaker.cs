/*
 * Synthesizes text into an MP3 file through the Azure Speech SDK, using ID as the voice name. The
 * subscription key and region are read from MicrosoftAzureTTSSettings on each call. A static
 * semaphore shared by all instances serializes synthesis. A canceled result is raised as an
 * exception that carries the cancellation reason and details, and every other result has its audio
 * bytes written to filePath.
 */
using Microsoft.CognitiveServices.Speech;
using System.IO;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    internal partial class MicrosoftAzureTTSVoiceSpeaker : IVoiceSpeaker
    {
        public string ID { get; }
        public string? EngineName => "Microsoft Azure";
        public string SpeakerName => ID;
        public string API => "MicrosoftAzure";
        public bool IsVoiceDataCachingRequired => true;
        public SupportedTextFormat Format => SupportedTextFormat.Text;
        public IVoiceLicense? License => null;
        public IVoiceResource? Resource => null;

        public MicrosoftAzureTTSVoiceSpeaker(string id)
        {
            ID = id;
        }

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotImplementedException();
        }

        public IVoiceParameter? CreateVoiceParameter()
        {
            return new MicrosoftAzureTTSVoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }
        public IVoiceParameter? MigrateParameter(IVoiceParameter? currentParameter)
        {
            return currentParameter is MicrosoftAzureTTSVoiceParameter ? currentParameter : CreateVoiceParameter();
        }
        /// <summary>
        /// Static with a count of 1, so only one synthesis runs at a time across all instances.
        /// </summary>
        static readonly SemaphoreSlim semaphore = new(1);

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter? parameter, string filePath)
        {
            // The parameter argument is not read, so any value, including null, proceeds to
            // synthesis.
            await semaphore.WaitAsync();
            try
            {
                SpeechConfig speechConfig = SpeechConfig.FromSubscription(
                    MicrosoftAzureTTSSettings.Default.Key,
                    MicrosoftAzureTTSSettings.Default.Region);
                // The output is fixed at 48 kHz, 192 kbit/s mono MP3 whatever the voice.
                speechConfig.SetSpeechSynthesisOutputFormat(SpeechSynthesisOutputFormat.Audio48Khz192KBitRateMonoMp3);
                speechConfig.SpeechSynthesisVoiceName = ID;
                using SpeechSynthesizer? recognizer = new(speechConfig);

                var result = await recognizer.SpeakTextAsync(text);
                // A canceled result throws before any file is opened, and the finally block still
                // releases the semaphore.
                if (result.Reason == ResultReason.Canceled)
                {
                    var details = SpeechSynthesisCancellationDetails.FromResult(result);
                    throw new InvalidOperationException($"{details.Reason}: {details.ErrorDetails}");
                }
                // Create mode overwrites an existing file; a canceled synthesis has thrown above.
                using (var fileStream = new FileStream(filePath, System.IO.FileMode.Create, FileAccess.ReadWrite))
                {
                    fileStream.Write(result.AudioData.AsSpan());
                }
            }
            finally
            {
                // Runs whether synthesis succeeded, threw from the SDK, or was canceled.
                semaphore.Release();
            }
            return null;
        }
    }
}
