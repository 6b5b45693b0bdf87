/*
 * Gives the fixed settings for a VOICEVOX-compatible engine that, unlike the other engine classes
 * here, also names likely install locations for its executable. It pairs a local default address
 * with a fixed Uuid, author metadata, and links whose labels partly come from Texts. It maps three
 * speaker names to credit details and returns one shared terms-link license for every character.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    public class SHAREVOXEngineContext : IVOICEVOXEngineContext
    {
        public string DefaultName => "SHAREVOX";
        public string DefaultURL => "http://127.0.0.1:50025/";
        /// <summary>
        /// Built anew on each read from two special folders: the per-user local application data
        /// folder and the Program Files folder. This gives two candidate executable paths, checked
        /// in this order.
        /// </summary>
        public string[] DefaultExePaths =>
            [
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Programs", "SHAREVOX", "SHAREVOX.exe"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "SHAREVOX", "SHAREVOX.exe")
            ];
        public string[] DefaultApplicationNames => ["SHAREVOX.exe"];
        public string EngineDescription => Texts.SHAREVOXDescription;
        public string Copyright => "© 2022 sample-author-h";
        public ImmutableList<VOICEVOXLink> Links => ImmutableList.Create(
            new VOICEVOXLink("SHAREVOX", "https://www.sharevox.app/"),
            new VOICEVOXLink(Texts.SHAREVOXSoftwareTermsLabel, "https://www.sharevox.app/terms"),
            new VOICEVOXLink(Texts.SHAREVOXCharacterTermsLabel, "https://www.sharevox.app/characters")
        );
        public IVoiceResource? DefaultResources => null;

        public string DefaultCharactersJson => null;

        public IEnumerable<VOICEVOXSpeakerInfo> DefaultSpeakerInfos => [];

        public string? Uuid => "d11b8518-7b23-4c9b-bd04-ecac1ad1e475";
        public string? Author => "サンプル作者H";
        public string? ContentId => "nc283715";

        public VOICEVOXSpeakerDetails? GetSpeakerDetails(string name)
        {
            // The match is exact and case-sensitive on the whole name. The first speaker's credit
            // reuses the same value as this engine's ContentId. Anything unlisted, null included,
            // returns null.
            return name switch
            {
                "Yくん/開発者" => new VOICEVOXSpeakerDetails("サンプル作者H", "nc283715"),
                "小春音アミ" => new VOICEVOXSpeakerDetails("小春音アミ", "nc252029"),

                "つくよみちゃん" => new VOICEVOXSpeakerDetails("サンプル作者B/つくよみちゃん公式", "nc250184"),

                _ => null,
            };
        }

        /// <summary>
        /// Every character gets the same license, since the character argument is unused.
        /// </summary>
        public IVoiceLicense CreateLicense(VOICEVOXCharacter character) => new CommonVoiceLicense(null!, VoiceLicenseDisplayLocation.FromUrl, "https://www.sharevox.app/terms");
    }
}
