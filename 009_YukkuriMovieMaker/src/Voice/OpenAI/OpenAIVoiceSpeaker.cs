/*
 * Exposes one OpenAI text-to-speech voice and writes its audio to a file through OpenAISpeechAPI.
 * All instances share one semaphore, the last request time and the current rate limit, so requests
 * from every voice run one at a time and are spaced out. Each call checks the configured model
 * against this voice's supported flags, waits out any remaining gap, sends the request, and adopts
 * any limit the response reports.
 */
using System;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice.OpenAI
{
    internal class OpenAIVoiceSpeaker : IVoiceSpeaker
    {
        private static readonly SemaphoreSlim semaphore = new SemaphoreSlim(1);
        private static DateTime lastRequest = DateTime.MinValue;
        /// <summary>
        /// Requests per minute; it stays at 50 until a response reports a limit.
        /// </summary>
        private static int currentRateLimit = 50;

        private readonly string speaker;
        private readonly OpenAITTSModel supportedModels;

        public OpenAIVoiceSpeaker(string speaker, OpenAITTSModel supportedModels)
        {
            this.speaker = speaker;
            this.supportedModels = supportedModels;
        }

        public string EngineName => API;

        public string SpeakerName => speaker;

        public string API => "OpenAI";

        public string ID => speaker;

        public bool IsVoiceDataCachingRequired => true;

        public SupportedTextFormat Format => SupportedTextFormat.Text;

        public IVoiceLicense License => new CommonVoiceLicense(
            null,
            VoiceLicenseDisplayLocation.None,
            "https://openai.com/policies/usage-policies"
        );

        public IVoiceResource? Resource => null;

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            return Task.FromResult(text);
        }

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not OpenAIVoiceParameter param) return null;

            await semaphore.WaitAsync();
            try
            {
                var model = SettingsBase<OpenAITTSSettings>.Default.Model;
                if (!supportedModels.HasFlag(model))
                    throw new NotSupportedException(Texts.OpenAINotSupportedTTSSpeakerExceptionMessage);

                // Enum names use underscores, so gpt_4o_mini_tts is sent as gpt-4o-mini-tts.
                string modelText = SettingsBase<OpenAITTSSettings>.Default.Model.ToString().Replace("_", "-");

                // The spacing is 60 / limit seconds minus the time since the last request. At 50
                // per minute that is 1.2 s, so a call made 0.5 s after the last one waits 0.7 s. A
                // negative result means no wait.
                TimeSpan timer = TimeSpan.FromSeconds(60d / currentRateLimit) - (DateTime.Now - lastRequest);

                if (timer > TimeSpan.Zero)
                    await Task.Delay(timer);

                // Speed is a percentage turned into a factor, so 100 becomes 1.0. The prompt is
                // sent only for gpt_4o_mini_tts, and other models get null.
                int? rateLimit = await OpenAISpeechAPI.SpeechAsync(
                    SettingsBase<OpenAITTSSettings>.Default.ApiKey,
                    modelText,
                    ID,
                    text,
                    filePath,
                    param.Speed / 100.00,
                    model == OpenAITTSModel.gpt_4o_mini_tts ? param.Prompt : null
                );
                if (rateLimit != null)
                    currentRateLimit = rateLimit.Value;

                // The stamp is set after the request returns, so the next gap counts from the end
                // of this request.
                lastRequest = DateTime.Now;
                return null;
            }
            finally
            {
                semaphore.Release();
            }
        }

        public IVoiceParameter? CreateVoiceParameter()
        {
            return new OpenAIVoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }

        public IVoiceParameter? MigrateParameter(IVoiceParameter? currentParameter)
        {
            // Any other parameter type, including null, is replaced with defaults.
            if (currentParameter is not OpenAIVoiceParameter)
            {
                return new OpenAIVoiceParameter();
            }
            return currentParameter;
        }
    }
}
