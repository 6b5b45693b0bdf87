/*
 * Static helpers that create, reuse or parse engine data as the concrete types declared alongside
 * them.
 */
using Newtonsoft.Json;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    internal static class VOICEVOXDefaultEngineContext
    {
        /// <summary>
        /// Parameter recommended for VOICEVOX
        /// </summary>
        public static IVOICEVOXVoiceParameter CreateVoiceParameter() => new VOICEVOXVoiceParameter();

        /// <summary>
        /// An existing VOICEVOXVoiceParameter is returned as-is. Any other parameter type is
        /// replaced by a fresh default, and its settings are not carried over.
        /// </summary>
        public static IVOICEVOXVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            return currentParameter is VOICEVOXVoiceParameter p ? p : CreateVoiceParameter();
        }

        /// <summary>
        /// The JSON is loaded into the concrete class, so keys absent from the text keep that
        /// class's field defaults.
        /// </summary>
        public static IVOICEVOXAudioQuery ParseAudioQueryJson(string json)
        {
            return Json.Json.LoadFromText<VOICEVOXAudioQuery>(json);
        }
    }
}
