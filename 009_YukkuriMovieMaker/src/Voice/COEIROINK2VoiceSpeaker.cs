/*
 * Adapts one COEIROINK2 speaker to the app's voice-speaker interface: it reports identity, credit
 * and license data, builds and repairs style parameters, and synthesises speech into a file.
 * Credit author and content id come from a fixed table matched by exact speaker name, so an
 * unlisted speaker gets null for both. CreateVoiceAsync runs under one static semaphore shared by
 * all instances: it starts the engine if needed, estimates prosody only when no usable
 * pronunciation is passed in, then writes the audio to the given path, logging failures instead of
 * throwing.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Voice
{
    internal class COEIROINK2VoiceSpeaker(COEIROINK2Speaker speaker) : IVoiceSpeaker
    {
        private record SpeakerDetails(string Name, string Author, string ContentId);

        /// <summary>
        /// Initial count 1 and static, so across every speaker instance only one launch, estimate
        /// and synthesis sequence runs at a time.
        /// </summary>
        private static readonly SemaphoreSlim semaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Several entries share one content id; lookups return the first entry whose Name equals
        /// the speaker name exactly.
        /// </summary>
        private static readonly SpeakerDetails[] details =
            [
                new("ナコ",            "作者Aさん", "nc259839"),
                new("レコ",            "作者Aさん", "nc259840"),
                new("カナタ",          "作者Aさん", "nc261967"),
                new("つくよみちゃん",   "作者B", "nc250184"),
                new("MANA",            "作者C",    "nc260220"),
                new("KANA",            "作者C",    "nc281340"),
                new("作者D",           "作者D",    "nc281035"),
                new("ディアちゃん",     "Lusty*Kiss Pro.", "nc266214"),
                new("アルマちゃん",     "Lusty*Kiss Pro.", "nc266214"),
                new("リリンちゃん",     "Lusty*Kiss Pro.", "nc266214"),
                new("クロワちゃん",     "Lusty*Kiss Pro.", "nc266214"),
                new("アンジーさん",     "Lusty*Kiss Pro.", "nc266214"),
                new("AI声優-朱花",     "作者E",     "im11051742"),
                new("AI声優-青葉",     "作者E",     "im11051742"),
                new("AI声優-銀芽",     "作者E",     "im11051742"),
                new("AI声優-金苗",     "作者E",     "im11051742"),
            ];

        public string EngineName => "COEIROINK2";

        public string SpeakerName => speaker.SpeakerName;

        public string API => "COEIROINK2";

        public string ID => speaker.SpeakerUuid;

        public bool IsVoiceDataCachingRequired => false;

        public SupportedTextFormat Format => SupportedTextFormat.Text;

        public IVoiceLicense License => new CommonVoiceLicense("生成された音声を使用する際はクレジット表記が必須です。コンテンツ内、もしくは、コンテンツ概要欄のいずれかに「COEIROINK」と「合成音声名」が含まれるクレジットを記載してください（例「COEIROINK:合成音声名」）。", VoiceLicenseDisplayLocation.Both, "https://coeiroink.com/terms");

        public IVoiceResource? Resource => null;

        /// <summary>
        /// A linear scan of the table; yields null when the speaker name is not listed.
        /// </summary>
        public string? SpeakerAuthor => details.FirstOrDefault(x => x.Name == speaker.SpeakerName)?.Author;
        public string? SpeakerContentId => details.FirstOrDefault(x => x.Name == speaker.SpeakerName)?.ContentId;
        public string? EngineAuthor => "作者Aさん";
        public string? EngineContentId => "nc257937";

        public IEnumerable<COEIROINK2Style> Styles => speaker.Styles;

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotSupportedException();
        }

        public IVoiceParameter CreateVoiceParameter()
        {
            // First() throws InvalidOperationException if the speaker reports no styles; the same
            // holds in MigrateParameter.
            return new COEIROINK2VoiceParameter
            {
                Style = speaker.Styles.First().StyleId,
            };
        }

        public bool IsMatch(string api, string id)
        {
            return api == this.API && id == this.ID;
        }

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            // A parameter of any other type is replaced by a fresh default, while a matching one
            // is kept and corrected in place.
            if (currentParameter is not COEIROINK2VoiceParameter p)
            {
                return new COEIROINK2VoiceParameter
                {
                    Style = speaker.Styles.First().StyleId,
                };
            }

            // 存在しないスタイル番号ならデフォルトに戻す
            if (!speaker.Styles.Select(x => x.StyleId).Contains(p.Style))
            {
                p.Style = speaker.Styles.First().StyleId;
            }

            return p;
        }

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not COEIROINK2VoiceParameter voiceParameter)
            {
                // With a parameter of another type nothing is synthesised and the given
                // pronunciation is handed back unchanged.
                return pronounce;
            }
            // A pronunciation of another type becomes null here, so it is treated like none and
            // prosody is estimated anew.
            var p = pronounce as COEIROINK2VoicePronounce;

            await semaphore.WaitAsync();
            try
            {
                await COEIROINK2Engine.LaunchIfNeedAsync();
                // A passed-in pronunciation is reused as is, so its accent phrases drive synthesis
                // and no estimate is made.
                if (p is null)
                {
                    var prosody = await COEIROINK2API.EstimateProsodyAsync(text);
                    p = new COEIROINK2VoicePronounce(prosody);
                }

                // Percent values become scales: Speed 120 gives SpeedScale 1.2, Pitch 100 gives
                // PitchScale 1.0.
                COEIROINK2SynthesisParam cmd = new()
                {
                    SpeakerUuid = speaker.SpeakerUuid,
                    StyleId = voiceParameter.Style,

                    Text = text,
                    ProsodyDetail = p?.AccentPhrases.Select(x => x.Moras.ToList()).ToList(),

                    SpeedScale = voiceParameter.Speed / 100d,
                    VolumeScale = 1,
                    PitchScale = voiceParameter.Pitch / 100d,
                    IntonationScale = voiceParameter.Intonation / 100d,
                    PrePhonemeLength = voiceParameter.PrePhonemeLength,
                    PostPhonemeLength = voiceParameter.PostPhonemeLength,
                    OutputSamplingRate = 48000,
                    ProcessingAlgorithm = voiceParameter.ProcessingAlgorithm
                };
                await COEIROINK2API.SynthesisAsync(cmd, filePath);
            }
            catch (Exception e)
            {
                // Exceptions stop here, so the caller learns of a failure only from the log and a
                // missing or stale file.
                Log.Default.Write("Failed to create voice.", e);
            }
            finally
            {
                // Released in finally so a failed call cannot leave later syntheses waiting
                // forever.
                semaphore.Release();
            }

            // Returns the pronunciation that was used, including a freshly estimated one even if
            // synthesis then failed; null if estimation itself failed.
            return p;
        }
    }
}
