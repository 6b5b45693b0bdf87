/*
 * Declares the contract that each engine description class fulfils, so that shared VOICEVOX-style
 * code can treat different engines alike. Most members are read-only values marked JsonIgnore for
 * Json.NET. EnginePath, IgnoreFeatures and the last three methods have default bodies that an
 * implementer may keep or replace.
 */
using Newtonsoft.Json;
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    public interface IVOICEVOXEngineContext
    {
        [JsonIgnore]
        string DefaultName { get; }
        [JsonIgnore]
        string DefaultURL { get; }
        /// <summary>
        /// This is a default interface member, so it can only be reached through an
        /// IVOICEVOXEngineContext reference. Every engine class here keeps it, so each reports the
        /// same relative executable name.
        /// </summary>
        [JsonIgnore]
        public string EnginePath => "run.exe";
        [JsonIgnore]
        string[] DefaultExePaths { get; }
        [JsonIgnore]
        string[] DefaultApplicationNames { get; }
        [JsonIgnore]
        string EngineDescription { get; }
        [JsonIgnore]
        string Copyright { get; }
        [JsonIgnore]
        ImmutableList<VOICEVOXLink> Links { get; }
        /// <summary>
        /// None means no engine features are skipped unless an implementer overrides it. It is the
        /// only property in the interface without JsonIgnore.
        /// </summary>
        public VOICEVOXEngineFeature IgnoreFeatures => VOICEVOXEngineFeature.None;
        [JsonIgnore]
        IVoiceResource? DefaultResources { get; }
        [JsonIgnore]
        string? DefaultCharactersJson { get; }
        [JsonIgnore]
        IEnumerable<VOICEVOXSpeakerInfo> DefaultSpeakerInfos { get; }
        [JsonIgnore]
        string? Uuid { get; }
        [JsonIgnore]
        string? Author { get; }
        [JsonIgnore]
        string? ContentId { get; }
        VOICEVOXSpeakerDetails? GetSpeakerDetails(string speakerName);
        IVoiceLicense CreateLicense(VOICEVOXCharacter character);

        /// <summary>
        /// These three methods forward to static helpers on VOICEVOXDefaultEngineContext. Parameter
        /// creation, migration and query parsing therefore stay the same across engines unless one
        /// supplies its own body.
        /// </summary>
        public IVOICEVOXVoiceParameter CreateVoiceParameter() => VOICEVOXDefaultEngineContext.CreateVoiceParameter();
        public IVOICEVOXVoiceParameter MigrateParameter(IVoiceParameter currentParameter) => VOICEVOXDefaultEngineContext.MigrateParameter(currentParameter);
        public IVOICEVOXAudioQuery ParseAudioQueryJson(string json) => VOICEVOXDefaultEngineContext.ParseAudioQueryJson(json);
    }
}
