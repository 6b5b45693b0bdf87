/*
 * Wraps one narrator of an external speech engine as a voice speaker. The constructor captures the
 * narrator's name and emotion keys. CreateVoiceParameter and MigrateParameter keep a parameter's
 * emotion list in step with those keys, and CreateVoiceAsync runs the configured executable to
 * write audio to a file. A static table pairs narrators' older names with newer ones, so matching,
 * author lookup and synthesis accept either name. Synthesis switches to the other name when the
 * engine rejects the current one.
 */
using System.Collections.Immutable;
using System.IO;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    internal partial class VOICEPEAKVoiceSpeaker : IVoiceSpeaker
    {
        public string ID { get; }
        /// <summary>
        /// Name actually passed to the engine. It starts as ID, but CreateVoiceAsync may swap it to
        /// the paired name in the table, and the swap persists for later calls on this instance.
        /// </summary>
        string speakerID;
        readonly string[] emotions;
        public string SpeakerName { get; }
        public string EngineName => "VOICEPEAK";

        public string API => "VOICEPEAK";

        public bool IsVoiceDataCachingRequired => false;

        public SupportedTextFormat Format => SupportedTextFormat.Text;

        public IVoiceLicense? License => null;

        public IVoiceResource? Resource => null;
        /// <summary>
        /// Finds the table entry whose old or new name equals ID, and yields null when there is no
        /// such entry or the entry has no author.
        /// </summary>
        public string? SpeakerAuthor { get => details.FirstOrDefault(x => x.NewValue == ID || x.OldValue == ID)?.Author; }
        public string? SpeakerContentId => details.FirstOrDefault(x => x.NewValue == ID || x.OldValue == ID)?.ContentId;
        /// <summary>
        /// Shared by every instance, so only one engine run happens at a time across all narrators
        /// of this type.
        /// </summary>
        private static readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Each entry holds an old name, a new name, an author and a content id; the lookups search
        /// by either name.
        /// </summary>
        private static readonly VOICEPEAKOldNarratorDetails[] details =
        [
            new("男の子","Japanese Male Child",null,null),
            new("女の子","Japanese Female Child",null,null),
            new("男性1","Japanese Male 1",null,null),
            new("男性2","Japanese Male 2",null,null),
            new("男性3","Japanese Male 3",null,null),
            new("男性4","Japanese Male 4",null,null),
            new("女性1","Japanese Female 1",null,null),
            new("女性2","Japanese Female 2",null,null),
            new("女性3","Japanese Female 3",null,null),
            new("女性4","Japanese Female 4",null,null),
            new(
                "彩澄しゅお",
                "Asumi Shuo",
                null,
                null
                ),
            new(
                "彩澄りりせ",
                "Asumi Ririse",
                null,
                null
                ),
            new(
                "フリモメン",
                "Frimomen",
                null,
                null
                ),
            new("東北ずん子", "Tohoku Zunko", "東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            new("ずんだもん", "Zundamon", "東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            new("東北きりたん", "Tohoku Kiritan", "東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            new("東北イタコ", "Tohoku Itako", "東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            new(
                "邪神ちゃん",
                "Jashinchan",
                "邪神ちゃんドロップキック",
                "nc285219"
                ),
            new(
                "小春六花",
                "Koharu Rikka",
                "TOKYO6 ENTERTAINMENT",
                "nc309924"
                ),

            new(
                "夏色花梨",
                "Natsuki Karin",
                "TOKYO6 ENTERTAINMENT",
                "nc309924"
                ),

            new(
                "花隈千冬",
                "Hanakuma Chifuyu",
                "TOKYO6 ENTERTAINMENT",
                "nc309924"
                ),
            new(
                "音街ウナ",
                "Otomachi Una",
                "INTERNET",
                "nc138043"
                ),
            new(
                "桜乃そら",
                "Haruno Sora",
                null,
                null
                ),
            new(
                "ポロンちゃん",
                "Poronchan",
                null,
                null
                ),
            new(
                "京町セイカ",
                "Kyomachi Seika",
                null,
                null
                ),
            new(
                "弦巻マキ",
                "Tsurumaki Maki",
                null,
                null
                ),
            new(
                "宮舞モカ",
                "Miyamai Moca",
                null,
                null
                ),
            new(
                "狐子",
                "COKO",
                null,
                null
                ),
            new(
                "星界",
                "SEKAI",
                null,
                null
                ),
            new(
                "裏命",
                "RIME",
                null,
                null
                ),
            new(
                "羽累",
                "HARU",
                null,
                null
                ),
            new(
                "大江戸ちゃんこ",
                "Ooedo Chanko",
                null,
                null
                ),
            new(
                "水奈瀬コウ",
                "Minase Kou",
                null,
                null
                ),
            new(
                "水奈瀬リト",
                "Minase Rito",
                null,
                null
                ),
            new(
                "重音テト",
                "Kagune Teto",
                null,
                null
                ),
        ];
        public VOICEPEAKVoiceSpeaker(VOICEPEAKNarrator narrator)
        {
            SpeakerName = narrator.GetLocalizedNarratorName();
            ID = narrator.Name;
            speakerID = ID;
            emotions = narrator.Emotions;
        }

        public Task<string?> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotImplementedException();
        }

        public IVoiceParameter? CreateVoiceParameter()
        {
            // Each emotion key gets a fresh entry in the narrator's order, and its value stays at
            // the entry type's default.
            return new VOICEPEAKVoiceParameter
            {
                Emotions = [.. emotions.Select(x => new VOICEPEAKEmotionParameter { Key = x })]
            };
        }

        public bool IsMatch(string api, string id)
        {
            if (API != api)
            {
                return false;
            }
            // Matches when id equals ID or either name of ID's table entry, so a setting saved
            // under the other name still finds this speaker; with no entry only ID itself matches.
            var oldNarratorDetails = details.FirstOrDefault(x => x.NewValue == ID || x.OldValue == ID);
            return ID == id || oldNarratorDetails?.OldValue == id || oldNarratorDetails?.NewValue == id;
        }

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            if (currentParameter is not VOICEPEAKVoiceParameter p)
            {
                return CreateVoiceParameter();
            }
            // Keys are compared in order. The same keys in another order, or any added or removed
            // key, rebuilds the list and drops the stored values; an identical key list is kept
            // with its values.
            if (!p.Emotions.Select(x => x.Key).SequenceEqual(emotions))
            {
                p.Emotions = [.. emotions.Select(x => new VOICEPEAKEmotionParameter { Key = x })];
            }
            return currentParameter;
        }

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter parameter, string filePath)
        {
            // Returns null without running anything when no executable path is configured or the
            // parameter is of another type.
            var path = VOICEPEAKSettings.Default.GetActiveExePath();
            if (string.IsNullOrEmpty(path)) return null;
            if (parameter is not VOICEPEAKVoiceParameter param) return null;
            await semaphore.WaitAsync();
            try
            {
                int retry = 0;
                // Loops until the output file exists, with at most ten attempts and a 100 ms pause
                // before every attempt after the first. If the file already exists, the engine is
                // never run. The method returns null on every path that does not throw.
                while (!File.Exists(filePath) && retry < 10)
                {
                    if (retry > 0)
                    {
                        await Task.Delay(100);
                    }
                    retry++;
                    var v = new VOICEPEAKAPI(path);
                    // Joins key=value pairs with commas, so keys a=10 and b=0 give "a=10,b=0".
                    // With no emotions, DefaultIfEmpty supplies one null element and Aggregate
                    // returns it, so emo is null.
                    var emo = param.Emotions.Select(x => $"{x.Key}={x.Value}").DefaultIfEmpty().Aggregate((a, b) => a + "," + b);

                    try
                    {
                        // Line breaks are stripped so the text reaches the engine as a single
                        // line; speed and pitch are truncated toward zero by the int casts.
                        await v.Speach(text?.Replace("\r", "")?.Replace("\n", ""), filePath, speakerID, emo, (int)param.Speed, (int)param.Pitch);
                    }
                    catch (VOICEPEAKException ex) when (ex.Message.Contains("the character limit for a single run"))
                    {
                        // Length-limit errors are rethrown instead of retried, since switching the
                        // narrator name would not change the text.
                        throw;
                    }
                    catch (VOICEPEAKException)
                    {
                        // Any other engine error is treated as a rejected name. The name flips to
                        // the other one in its table entry and the loop tries again, while a
                        // narrator without an entry rethrows.
                        var oldNarratorDetails = details.FirstOrDefault(x => x.OldValue == speakerID || x.NewValue == speakerID);
                        if (oldNarratorDetails is not null)
                        {
                            speakerID = speakerID == oldNarratorDetails.OldValue ? oldNarratorDetails.NewValue : oldNarratorDetails.OldValue;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            finally
            {
                // Released in finally so a thrown engine error does not block every later run.
                semaphore.Release();
            }
            return null;
        }
    }
}
