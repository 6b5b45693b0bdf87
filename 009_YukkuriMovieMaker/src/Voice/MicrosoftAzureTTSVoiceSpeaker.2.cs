/*
 * Synthesizes text with the Azure Speech voice named by this instance's ID and writes the audio to
 * the given file as 48 kHz, 192 kbit/s mono MP3. A static semaphore lets only one synthesis run at
 * a time across all instances. Each call builds a new config and synthesizer from the stored key
 * and region.
 */
using Microsoft.CognitiveServices.Speech;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    partial class MicrosoftAzureTTSVoiceSpeaker : IVoiceSpeaker
    {
        /// <summary>
        /// The ID is the Azure voice name, and it serves as the speaker name, the match key and the
        /// synthesis voice.
        /// </summary>
        public MicrosoftAzureTTSVoiceSpeaker(string id)
        {
            ID = id;
        }

        public string EngineName => "Microsoft Azure";

        public string SpeakerName => ID;

        public string API => "MicrosoftAzure";

        public bool IsVoiceDataCachingRequired => true;

        public SupportedTextFormat Format => SupportedTextFormat.Text;

        public IVoiceLicense License => null;

        public IVoiceResource Resource => null;

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotSupportedException();
        }

        public IVoiceParameter CreateVoiceParameter()
        {
            return new MicrosoftAzureTTSVoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            // Any other parameter type is replaced by a new default parameter.
            return currentParameter is MicrosoftAzureTTSVoiceParameter ? currentParameter : CreateVoiceParameter();
        }

        /// <summary>
        /// Static with a count of 1, so it is shared by every voice instance and admits one caller
        /// at a time.
        /// </summary>
        static readonly SemaphoreSlim semaphore = new(1);
        public async Task<IVoicePronounce> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
        {
            await semaphore.WaitAsync();
            try
            {
                // Key and region are read on every call, so a settings change takes effect on the
                // next synthesis.
                var config = SpeechConfig.FromSubscription(MicrosoftAzureTTSSettings.Default.Key, MicrosoftAzureTTSSettings.Default.Region);
                // The output is MP3 whatever extension filePath has.
                config.SetSpeechSynthesisOutputFormat(SpeechSynthesisOutputFormat.Audio48Khz192KBitRateMonoMp3);
                config.SpeechSynthesisVoiceName = ID;

                using var synthesizer = new SpeechSynthesizer(config);
                // A canceled synthesis raises an error; otherwise whatever AudioData holds is written as is.
                var result = await synthesizer.SpeakTextAsync(text);
                if (result.Reason == ResultReason.Canceled)
                {
                    var details = SpeechSynthesisCancellationDetails.FromResult(result);
                    throw new InvalidOperationException($"{details.Reason}: {details.ErrorDetails}");
                }

                // FileMode.Create truncates any existing file at this path before writing.
                using var fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                fs.Write(result.AudioData);
            }
            finally
            {
                // Released in finally, so a canceled or failed synthesis does not block later
                // calls.
                semaphore.Release();
            }
            // No pronunciation data is produced, so null is returned.
            return null;
        }
    }
}
