/*
 * Supplies fixed defaults for the VOICEVOX Nemo engine: its name, a loopback URL, the run.exe
 * path, links, the uuid and a license. There is no per-speaker data: speaker details, default
 * characters and speaker infos are null or empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    public class VOICEVOXNemoEngineContext : IVOICEVOXEngineContext
    {
        public string DefaultName => "VOICEVOX Nemo";

        /// <summary>
        /// Default endpoint on the local machine, port 50121.
        /// </summary>
        public string DefaultURL => "http://127.0.0.1:50121/";

        /// <summary>
        /// The engine folder name ends with the same uuid that Uuid returns, under the user's
        /// roaming AppData folder.
        /// </summary>
        public string[] DefaultExePaths => [Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VOICEVOX", "vvpp-engines", "VOICEVOX_Nemo_Engine+208cf94d-43d2-4cf5-abc0-9783cac36d29", "run.exe")];

        public string[] DefaultApplicationNames => ["run.exe"];

        public string EngineDescription => Texts.VOICEVOXDescription;

        public string Copyright => "© 2021 Sample Author";

        /// <summary>
        /// Builds a new list of four links on every read.
        /// </summary>
        public ImmutableList<VOICEVOXLink> Links => ImmutableList.Create(
            new VOICEVOXLink("VOICEVOX Nemo", "https://voicevox.example/nemo/"),
            new VOICEVOXLink(Texts.VOICEVOXSoftwareTerms, "https://voicevox.example/term"),
            new VOICEVOXLink(Texts.VOICEVOXCharacterTerms, "https://voicevox.example/nemo/term/"),
            new VOICEVOXLink("Q&A", "https://voicevox.example/qa")
            );

        /// <summary>
        /// Nothing in this class assigns it, so it stays null.
        /// </summary>
        public IVoiceResource DefaultResources { get; }

        /// <summary>
        /// Returns null while suppressing the nullable warning.
        /// </summary>
        public string DefaultCharactersJson => null!;

        public IEnumerable<VOICEVOXSpeakerInfo> DefaultSpeakerInfos => [];

        public string Uuid => "208cf94d-43d2-4cf5-abc0-9783cac36d29";

        public string Author => "サンプル作者";

        public string ContentId => "nc319571";

        public VOICEVOXSpeakerDetails? GetSpeakerDetails(string name)
        {
            // Returns null for every name, so no speaker details come from this context.
            return null;
        }

        /// <summary>
        /// The character is ignored: every character gets the same Nemo terms summary and terms
        /// URL, shown in both display locations.
        /// </summary>
        public IVoiceLicense CreateLicense(VOICEVOXCharacter character)
        {
            return new CommonVoiceLicense(
                Texts.VOICEVOXNemoTermsSummary,
                VoiceLicenseDisplayLocation.Both,
                "https://voicevox.example/nemo/term/");
        }
    }
}
