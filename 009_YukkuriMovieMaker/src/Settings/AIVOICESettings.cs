/*
 * Holds the A.I.VOICE terms consent and a cached speaker list. UpdateVoiceListAsync walks every
 * available host and every voice on it, parses each voice's preset JSON for its style names, then
 * replaces Speakers with the new array and sets IsUpdateVoiceListOnce.
 */
using Newtonsoft.Json.Linq;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Voice.AIVOICE;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// A.I.VOICEの利用規約への同意と、Win64Service経由で取得した話者一覧
    /// </summary>
    public class AIVOICESettings : SettingsBase<AIVOICESettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "A.I.VOICE";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        bool isTermsAgreed = false;
        public bool IsTermsAgreed { get => isTermsAgreed; set => Set(ref isTermsAgreed, value); }

        /// <summary>
        /// Starts at DateTime.MinValue, the value it keeps while no agreement date has been
        /// assigned.
        /// </summary>
        DateTime termsAgreedDate = DateTime.MinValue;
        public DateTime TermsAgreedDate { get => termsAgreedDate; set => Set(ref termsAgreedDate, value); }

        bool isUpdateVoiceListOnce = false;
        /// <summary>一度でも話者一覧を取得したか</summary>
        public bool IsUpdateVoiceListOnce { get => isUpdateVoiceListOnce; set => Set(ref isUpdateVoiceListOnce, value); }

        AIVOICESpeaker[] speakers = [];
        public AIVOICESpeaker[] Speakers { get => speakers; set => Set(ref speakers, value); }

        public override void Initialize()
        {
        }

        /// <summary>
        /// 利用できる各ホストのボイス名と、その既定プリセットが持つスタイル名("J","A","S"など)を読み直す
        /// </summary>
        public async Task UpdateVoiceListAsync()
        {
            // The API calls and JSON parsing run on the thread pool, so the caller's thread is not
            // blocked, and only the finished array is assigned after the await.
            var list = await Task.Run(() =>
            {
                var result = new List<AIVOICESpeaker>();
                foreach (var host in AIVOICEAPI.GetAvailableHostNames())
                {
                    foreach (var name in AIVOICEAPI.GetVoiceNames(host))
                    {
                        var preset = JObject.Parse(AIVOICEAPI.GetVoicePreset(host, name));
                        // A preset without a "Styles" array yields no styles, and a style entry
                        // without a Name becomes an empty string, so Styles keeps one entry per
                        // array element.
                        var styles = preset["Styles"] is JArray array
                            ? array.Select(x => x["Name"]?.Value<string>() ?? string.Empty).ToArray()
                            : [];
                        result.Add(new AIVOICESpeaker { Host = host, Name = name, Styles = styles });
                    }
                }
                return result.ToArray();
            });
            // Speakers is replaced as a whole array, so listeners see one change. The flag is set
            // only after the list is stored, and not at all if any host call or JSON parse throws.
            Speakers = list;
            IsUpdateVoiceListOnce = true;
        }

        public class AIVOICESpeaker
        {
            public string Host { get; set; } = string.Empty;
            public string Name { get; set; } = string.Empty;
            public string[] Styles { get; set; } = [];
        }
    }
}
