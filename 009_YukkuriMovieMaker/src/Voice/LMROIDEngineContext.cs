/*
 * Holds the constant settings for one more VOICEVOX-compatible engine: a default address on the
 * local machine, a single executable name, a localized description, four links and author
 * metadata. Unlike the engines whose Uuid is null, it sets a fixed identifier. GetSpeakerDetails
 * yields null for every speaker. CreateLicense returns one license, carrying only FromUrl and the
 * terms link, for any character.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    public class LMROIDEngineContext : IVOICEVOXEngineContext
    {
        public string DefaultName => "LMROID";
        public string DefaultURL => "http://127.0.0.1:49973/";
        public string[] DefaultExePaths => [];
        public string[] DefaultApplicationNames => ["LMROID.exe"];
        public string EngineDescription => Texts.LMROIDDescription;
        public string Copyright => "© 2022 sample-author-g";
        public ImmutableList<VOICEVOXLink> Links => ImmutableList.Create(
            new VOICEVOXLink("LMROID", "https://lmroid.example/"),
            new VOICEVOXLink(Texts.LMROIDSoftwareTerms, "https://lmroid.example/terms"),
            new VOICEVOXLink(Texts.LMROIDCharacterTerms, "https://lmroid.example/character"),
            new VOICEVOXLink("Q&A", "https://lmroid.example/q-a")
            );
        public IVoiceResource? DefaultResources => null;

        public string DefaultCharactersJson => null;

        public IEnumerable<VOICEVOXSpeakerInfo> DefaultSpeakerInfos => [];

        /// <summary>
        /// A constant identifier: every read returns the same string, whereas other engine classes
        /// here return null for Uuid.
        /// </summary>
        public string? Uuid => "3fafbd8f-7056-4779-be8b-83bc21c55ce8";

        public string? Author => "サンプル作者G";
        public string? ContentId => "nc268455";

        public VOICEVOXSpeakerDetails? GetSpeakerDetails(string name)
        {
            return null;
        }

        /// <summary>
        /// The character is not read, so all characters of this engine share one license with no
        /// notice text, FromUrl and the terms link.
        /// </summary>
        public IVoiceLicense CreateLicense(VOICEVOXCharacter character) => new CommonVoiceLicense(null!, VoiceLicenseDisplayLocation.FromUrl, "https://lmroid.example/terms");
    }
}
