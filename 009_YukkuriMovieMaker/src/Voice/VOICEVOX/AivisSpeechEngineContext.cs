/*
 * Supplies the fixed settings for one VOICEVOX-compatible engine: its default name and local URL,
 * where its executable is usually installed, its description, links and identifiers. It bundles no
 * speakers, characters, resources, licenses or per-speaker details, so those members return null
 * or an empty sequence. Voice parameters always have the engine-specific parameter type:
 * CreateVoiceParameter builds one, and MigrateParameter swaps any other kind for a fresh one.
 * Audio query JSON is parsed into the engine-specific query type, which carries an extra
 * tempo-dynamics value.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice.VOICEVOX
{
    internal class AivisSpeechEngineContext : IVOICEVOXEngineContext
    {
        public string DefaultName => "AivisSpeech";
        public string DefaultURL => "http://127.0.0.1:10101/";
        /// <summary>
        /// Candidate install locations, tried from the per-user local application data Programs
        /// folder and then Program Files; the array is rebuilt on every read.
        /// </summary>
        public string[] DefaultExePaths =>
        [
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Programs", "AivisSpeech", "AivisSpeech.exe"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "AivisSpeech", "AivisSpeech.exe"),
        ];
        public string[] DefaultApplicationNames =>
        [
            "AivisSpeech.exe",
        ];

        public string EngineDescription => Texts.AivisSpeechDescription;

        public string EnginePath => @".\AivisSpeech-Engine\run.exe";

        public string Copyright => "© 2024 JPchain Inc.";

        public ImmutableList<VOICEVOXLink> Links =>
        [
            new VOICEVOXLink("Aivis Project", "https://aivis-project.com/"),
        ];

        /// <summary>
        /// With no bundled resources, character JSON or speaker infos, callers get null or an empty
        /// sequence and have to obtain speakers from the running engine.
        /// </summary>
        public YukkuriMovieMaker.Plugin.Voice.IVoiceResource? DefaultResources => null;

        public string? DefaultCharactersJson => null;

        public IEnumerable<VOICEVOXSpeakerInfo> DefaultSpeakerInfos => [];

        public string Uuid => "1b4a5014-d9fd-11ee-b97d-83c170a68ed3";

        public string? Author => "Aivis Project";
        public string? ContentId => "nc392810";
        /// <summary>
        /// No license object is made for any character, and no details exist for any speaker name,
        /// so a speaker's author and content ID both come back null.
        /// </summary>
        public IVoiceLicense? CreateLicense(VOICEVOXCharacter character)
        {
            return null;
        }

        public VOICEVOXSpeakerDetails? GetSpeakerDetails(string speakerName)
        {
            return null;
        }
        /// <summary>
        /// Flags value that combines Kana and CpuNumThreadsEngineArgs as the features this context
        /// reports to be ignored.
        /// </summary>
        public VOICEVOXEngineFeature IgnoreFeatures => VOICEVOXEngineFeature.Kana | VOICEVOXEngineFeature.CpuNumThreadsEngineArgs;

        public IVOICEVOXVoiceParameter CreateVoiceParameter()
        {
            return new AivisSpeechVoiceParameter();
        }

        /// <summary>
        /// A parameter of another type, such as one saved for a different engine, is not converted:
        /// its values are dropped and a new default parameter is returned, while a matching
        /// parameter comes back as the same instance.
        /// </summary>
        public IVOICEVOXVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            if (currentParameter is not AivisSpeechVoiceParameter aivisParameter)
            {
                aivisParameter = (AivisSpeechVoiceParameter)CreateVoiceParameter();
            }
            return aivisParameter;
        }

        /// <summary>
        /// Deserializes into the engine-specific subclass so that tempoDynamicsScale is read along
        /// with the base query fields.
        /// </summary>
        public IVOICEVOXAudioQuery? ParseAudioQueryJson(string json)
        {
            return Json.Json.LoadFromText<AivisSpeechAudioQuery>(json);
        }
    }
}
