/*
 * Supplies the fixed settings the application needs to reach and credit one VOICEVOX-compatible
 * speech engine: a default address on the local machine, the executable names to look for, a
 * localized description, link labels, and author and content-id metadata. It gives no executable
 * paths and no bundled speaker data. The only per-speaker data is credit, which GetSpeakerDetails
 * looks up by speaker name. CreateLicense returns the same credit-notice license for any
 * character.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    public class COEIROINKEngineContext : IVOICEVOXEngineContext
    {
        public string DefaultName => "COEIROINK";
        public string DefaultURL => "http://127.0.0.1:50031/";
        public string[] DefaultExePaths => [];
        /// <summary>
        /// Each read builds a new array. Because DefaultExePaths is empty, these two file names are
        /// the only executable hints this engine offers.
        /// </summary>
        public string[] DefaultApplicationNames => ["COEIROINK.exe", "COEIROINKonVOICEVOX.exe"];
        public string EngineDescription => Texts.COEIROINKDescription;
        /// <summary>
        /// Each read creates a new list. Two of the five labels come from Texts and so follow the
        /// UI language, while the other three are fixed strings.
        /// </summary>
        public ImmutableList<VOICEVOXLink> Links => ImmutableList.Create(
            new VOICEVOXLink("COEIROINK", "https://coeiroink.com/"),
            new VOICEVOXLink("MYCOEIROINK", "https://coeiroink.com/mycoeiroink"),
            new VOICEVOXLink(Texts.COEIROINKSoftwareTermsLabel, "https://coeiroink.com/terms"),
            new VOICEVOXLink(Texts.COEIROINKCharacterTermsLabel, "https://coeiroink.com/character/list"),
            new VOICEVOXLink("Q&A", "https://coeiroink.com/q_and_a")
            );
        public string Copyright => "©\uFE0E 2021 sample-author-a";

        public IVoiceResource? DefaultResources => null;

        public string DefaultCharactersJson => null;

        public IEnumerable<VOICEVOXSpeakerInfo> DefaultSpeakerInfos => [];

        public string? Uuid => null;

        public string? Author => "サンプル作者A";
        public string? ContentId => "nc257937";

        /// <summary>
        /// Matching is an exact, case-sensitive comparison of the whole name. Several names share
        /// one credit; for example, all four names in each of the last two groups return the same
        /// author and content id. Any unlisted name returns null, and so does a null argument,
        /// which falls through to the discard.
        /// </summary>
        public VOICEVOXSpeakerDetails? GetSpeakerDetails(string speakerName)
        {
            return speakerName switch
            {
                "ナコ" => new VOICEVOXSpeakerDetails("サンプル作者A", "nc259839"),
                "レコ" => new VOICEVOXSpeakerDetails("サンプル作者A", "nc259840"),
                "カナタ" => new VOICEVOXSpeakerDetails("サンプル作者A", "nc261967"),

                "つくよみちゃん" => new VOICEVOXSpeakerDetails("サンプル作者B/つくよみちゃん公式", "nc250184"),

                "MANA" => new VOICEVOXSpeakerDetails("サンプル作者C", "nc260220"),
                "KANA" => new VOICEVOXSpeakerDetails("サンプル作者C", "nc281340"),
                "サンプル作者D" => new VOICEVOXSpeakerDetails("サンプル作者D", "nc281035"),
                "ディアちゃん" => new VOICEVOXSpeakerDetails("Lusty*Kiss Pro.", "nc266214"),
                "アルマちゃん" => new VOICEVOXSpeakerDetails("Lusty*Kiss Pro.", "nc266214"),
                "リリンちゃん" => new VOICEVOXSpeakerDetails("Lusty*Kiss Pro.", "nc266214"),
                "クロワちゃん" => new VOICEVOXSpeakerDetails("Lusty*Kiss Pro.", "nc266214"),

                "AI声優-朱花" => new VOICEVOXSpeakerDetails("サンプル作者E", "im11051742"),
                "AI声優-青葉" => new VOICEVOXSpeakerDetails("サンプル作者E", "im11051742"),
                "AI声優-銀芽" => new VOICEVOXSpeakerDetails("サンプル作者E", "im11051742"),
                "AI声優-金苗" => new VOICEVOXSpeakerDetails("サンプル作者E", "im11051742"),

                _ => null,
            };
        }

        /// <summary>
        /// The character argument is never read, so every character of this engine gets an
        /// identical license built from the fixed credit-notice text, FromUrl and the terms link.
        /// </summary>
        public IVoiceLicense CreateLicense(VOICEVOXCharacter character) => new CommonVoiceLicense("生成された音声を使用する際はクレジット表記が必須です。コンテンツ内、もしくは、コンテンツ概要欄のいずれかに「COEIROINK」と「合成音声名」が含まれるクレジットを記載してください（例「COEIROINK:合成音声名」）。", VoiceLicenseDisplayLocation.FromUrl, "https://coeiroink.com/terms");
    }
}
