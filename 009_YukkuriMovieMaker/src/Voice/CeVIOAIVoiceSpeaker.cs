/*
 * Wraps one CeVIO AI cast as a voice speaker. The constructor fixes the cast name and its
 * component keys. CreateVoiceParameter and MigrateParameter build or rebuild parameters from those
 * keys. CreateVoiceAsync unpacks a parameter, renders audio to a file, and turns the engine's
 * phoneme timings into lip-sync frames. All instances share one static semaphore, so synthesis
 * calls run one at a time. A static table supplies author and content IDs for known cast names.
 */
using System.Collections.Immutable;
using System.Threading;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Interop.CeVIO;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Voice
{
    partial class CeVIOAIVoiceSpeaker : IVoiceSpeaker
    {
        public string ID { get; }
        readonly string[] components;
        /// <summary>
        /// The cast name becomes ID, which is used for display, matching, detail lookup and
        /// synthesis. The component key array is kept in its given order, because MigrateParameter
        /// compares keys by position.
        /// </summary>
        public CeVIOAIVoiceSpeaker(CeVIOCast cast)
        {
            ID = cast.Name;
            this.components = cast.Components;
        }

        public string EngineName => "CeVIO AI";

        public string SpeakerName => ID;

        public string API => "CeVIO AI";

        public bool IsVoiceDataCachingRequired => false;

        public SupportedTextFormat Format => SupportedTextFormat.Text;

        public IVoiceLicense License => cevioLicense;

        public IVoiceResource? Resource => null;

        /// <summary>
        /// Linear search of the static details table by exact name. A cast that is not listed
        /// yields null here and in SpeakerContentId.
        /// </summary>
        public string? SpeakerAuthor => details.FirstOrDefault(x => x.Name == ID)?.Author;

        public string? SpeakerContentId => details.FirstOrDefault(x => x.Name == ID)?.ContentId;

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter? voiceParameter)
        {
            throw new NotSupportedException();
        }

        public IVoiceParameter CreateVoiceParameter()
        {
            return new CeVIOCommonVoiceParameter
            {
                Components = [.. components.Select(x => new CeVIOComponentParameter { Key = x })]
            };
        }

        /// <summary>
        /// Besides an exact ID match, a cast whose ID is "OИE" also answers to the id "ONE". For
        /// example, IsMatch("CeVIO AI", "ONE") is true for that cast, while any other ID needs
        /// equal strings.
        /// </summary>
        public bool IsMatch(string api, string id)
        {
            return API == api && (
                (ID == "OИE" && id == "ONE") || //搾り出し字「OИE」が登場したので対応。
                ID == id);
        }

        /// <summary>
        /// A common parameter whose keys equal the cast's keys, in the same order, is returned
        /// untouched. Otherwise the component list is replaced with fresh entries, so stored
        /// component values are lost. For example, stored keys [a, b] against cast keys [a, b, c]
        /// give three new entries. Any other parameter type gets a new default parameter, with
        /// values carried over only from a CeVIOVoiceParameter.
        /// </summary>
        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            if (currentParameter is CeVIOCommonVoiceParameter p)
            {
                if (p.Components.Select(x => x.Key).SequenceEqual(components))
                {
                    return currentParameter;
                }

                // コンポーネント構成が変わったのでキーを登録しなおす。
                p.Components = [.. components.Select(x => new CeVIOComponentParameter { Key = x })];
                return p;
            }
            else
            {
                var result = (CeVIOCommonVoiceParameter)CreateVoiceParameter();
                if (currentParameter is not CeVIOVoiceParameter rp)
                {
                    return result;
                }
                result.Speed = rp.Speed;
                result.Tone = rp.Tone;
                result.Alpha = rp.Alpha;
                result.ToneScale = rp.ToneScale;
                var cs = rp.GetComponents();
                // Component values are copied by position up to the shorter length. With 3 cast
                // keys and 5 old values, 3 are copied and the rest are dropped.
                for (int i = 0, num = Math.Min(result.Components.Count, cs.Length); i < num; i++)
                {
                    result.Components[i].Value = cs[i];
                }
                return result;
            }
        }

        /// <summary>
        /// The parameter must be a CeVIOVoiceParameter, or the cast throws before any work starts.
        /// The first four entries of GetParameters are passed positionally to the engine.
        /// </summary>
        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter parameter, string filePath)
        {
            var p = (CeVIOVoiceParameter)parameter;
            var ps = p.GetParameters();
            var cs = p.GetComponents();
            // The static semaphore with count 1 lets only one synthesis run at a time across all
            // instances. The finally block releases it even when the engine throws.
            await createVoiceSemaphore.WaitAsync();
            LipSyncFrame[]? lipSyncFrames = null;
            try
            {
                await Task.Run(() =>
                {
                    CeVIOAI.CreateVoice(ID, text, ps[0], ps[1], ps[2], ps[3], cs, filePath);

                    //リップシンク
                    var phonemes = CeVIOAI.GetPhonemes(text);
                    // The assignment inside the closure is visible after the await, because the
                    // awaited task has completed by then.
                    lipSyncFrames = CreateLipSyncFrames(phonemes);
                });
            }
            finally
            {
                createVoiceSemaphore.Release();
            }

            return new CeVIOAIVoicePronounce
            {
                LipSyncFrames = lipSyncFrames,
            };
        }

        /// <summary>
        /// Start and end times in seconds become TimeSpans, each paired with its phoneme label. An
        /// empty phoneme array passes an empty list to FromLabFrames.
        /// </summary>
        private static LipSyncFrame[]? CreateLipSyncFrames(PhonemeDataArray2 phonemes)
        {
            var labFrames = new List<LabFrame>();
            var num = phonemes.Length;
            for (var i = 0; i < num; i++)
            {
                var phoneme = phonemes.At(i);
                var label = phoneme.Phoneme;
                var start = TimeSpan.FromSeconds(phoneme.StartTime);
                var end = TimeSpan.FromSeconds(phoneme.EndTime);
                labFrames.Add(new LabFrame(start, end, label));
            }
            return LipSyncFrame.FromLabFrames(labFrames);
        }

        record SpeakerDetails(string Name, string Author, string ContentId);
        readonly static IVoiceLicense cevioLicense = new CommonVoiceLicense(null, VoiceLicenseDisplayLocation.Details, "https://faq.example/cevio/#terms");
        static readonly SemaphoreSlim createVoiceSemaphore = new(1);

        /// <summary>
        /// Looked up by exact Name from SpeakerAuthor and SpeakerContentId.
        /// </summary>
        static readonly SpeakerDetails[] details = [
            new("小春六花", "TOKYO6 ENTERTAINMENT", "nc309924"),
            new("夏色花梨", "TOKYO6 ENTERTAINMENT", "nc309924"),
            new("花隈千冬", "TOKYO6 ENTERTAINMENT", "nc309924"),
            new("ユニちゃん", "U-Stella Inc.", "nc309120"),
            new("フィーちゃん", "U-Stella Inc.", "nc309120"),
            new("双葉湊音", "双葉湊音(ふたば みなと) 公式 / Gasoline Alley Inc.", "nc310893"),
        ];
    }
}
