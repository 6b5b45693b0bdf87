/*
 * Describes another VOICEVOX-compatible engine entirely with constant values: a default address on
 * the local machine, one executable name, a localized description, two links and author metadata.
 * It supplies no speaker credits. CreateLicense gives every character the same license, which
 * carries the terms link and no notice text.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    public class ITVOICEEngineContext : IVOICEVOXEngineContext
    {
        public string DefaultName => "ITVOICE";
        public string DefaultURL => "http://127.0.0.1:49540/";
        public string[] DefaultExePaths => [];
        public string[] DefaultApplicationNames => ["ITVOICEonVOICEVOX.exe"];
        public string EngineDescription => Texts.ITVOICEDescription;
        public ImmutableList<VOICEVOXLink> Links => ImmutableList.Create(
            new VOICEVOXLink("ITVOICE", "http://itvoice.example/"),
            new VOICEVOXLink(Texts.ITVOICETermsLabel, "http://itvoice.example/terms.html")
            );
        public string Copyright => "©\uFE0E 2022 サンプル作者F";
        public IVoiceResource? DefaultResources => null;

        public string DefaultCharactersJson => null;

        public IEnumerable<VOICEVOXSpeakerInfo> DefaultSpeakerInfos => [];

        public string? Uuid => null;

        public string? Author => "サンプル作者F";
        public string? ContentId => "im11082205";

        /// <summary>
        /// Returns null whatever the name, so callers get no per-speaker author or content id from
        /// this engine.
        /// </summary>
        public VOICEVOXSpeakerDetails? GetSpeakerDetails(string name)
        {
            return null;
        }

        public IVoiceLicense CreateLicense(VOICEVOXCharacter character) => new CommonVoiceLicense(null!, VoiceLicenseDisplayLocation.FromUrl, "http://itvoice.example/terms.html");
    }
}
