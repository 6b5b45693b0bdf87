/*
 * Adapts one voice actor to the plugin's speaker interface. It reports the actor's identity and
 * builds default parameters from the actor's recommended values. CreateVoiceAsync then synthesizes
 * speech by sending the text to the API class, which writes the result to the given file. A static
 * semaphore makes all speakers generate one request at a time. Speed is stored multiplied by 100
 * in parameters and divided back before each request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice.NijiVoice
{
    internal class NijiVoiceVoiceSpeaker(NijiVoiceActor actor) : IVoiceSpeaker
    {
        public string EngineName => Texts.NijiVoice;

        public string SpeakerName => actor.Name;

        public string API => "NijiVoice";

        public string ID => actor.Id;

        public bool IsVoiceDataCachingRequired => true;

        public SupportedTextFormat Format => SupportedTextFormat.Text;

        public IVoiceLicense License => new CommonVoiceLicense(
            "コンテンツ内、もしくは、コンテンツ概要欄のいずれかに「にじボイス」または「NIJI Voice」が含まれるクレジットを記載してください。\r\nSNSの場合はコンテンツが含まれるツイートのリプ欄にクレジットを表記しても問題ありません。\r\n音声作品で概要欄がない場合は、クレジットの読み上げが必要となります。\r\n【クレジット表記例】「使用サービス: にじボイス」「Voiced by NIJI Voice」",
            VoiceLicenseDisplayLocation.Both,
            "https://docs.nijivoice.com/docs/getting-started");

        public IVoiceResource? Resource => null;

        public Task<string?> ConvertKanjiToYomiAsync(string text, IVoiceParameter? voiceParameter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Static, so it is shared by every speaker instance; with a count of 1, one generation
        /// runs at a time across all actors.
        /// </summary>
        private static readonly SemaphoreSlim semaphore = new(1, 1);

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter? parameter, string filePath)
        {
            // A null or foreign parameter type falls back to a fresh default parameter object.
            if (parameter is not NijiVoiceVoiceParameter param)
            {
                param = new NijiVoiceVoiceParameter();
            }
            // Undoes the scaling in CreateVoiceParameter, e.g. a stored 120 becomes 1.2.
            var speed = param.Speed / 100;
            var emotionalLevel = param.EmotionalLevel;
            var SoundDuration = param.SoundDuration;

            await semaphore.WaitAsync();
            try
            {
                // The key is read on every call, so a changed setting applies to the next
                // generation.
                NijiVoiceAPI api = new NijiVoiceAPI(NijiVoiceVoiceSettings.Default.ApiKey);

                // 音声生成実行
                await api.GenerateVoiceAsync(text, filePath, actor.Id, speed, emotionalLevel, SoundDuration);
            }
            finally
            {
                semaphore.Release();
            }

            // No pronunciation data is returned; the audio exists only in the file at filePath.
            return null;
        }

        public IVoiceParameter CreateVoiceParameter()
        {
            // A recommended speed of 1.2 is stored as 120.
            return new NijiVoiceVoiceParameter()
            {
                Speed = actor.RecommendedVoiceSpeed * 100,
                EmotionalLevel = actor.RecommendedEmotionalLevel,
                SoundDuration =  actor.RecommendedSoundDuration,
            };
        }

        public bool IsMatch(string api, string id)
        {
            return api == API && id == ID;
        }

        /// <summary>
        /// Kept parameters pass through unchanged; other types get plain defaults, not the actor's
        /// recommended values.
        /// </summary>
        public IVoiceParameter? MigrateParameter(IVoiceParameter currentParameter)
        {
            if (currentParameter is NijiVoiceVoiceParameter p)
            {
                return p;
            }
            else
            {
                return new NijiVoiceVoiceParameter();
            }
        }
    }
}
