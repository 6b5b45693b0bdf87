/*
 * Reads a character's morphing permission from its "supported_features" token. A missing token
 * keeps Nothing, and any present token maps the permission string to the enum.
 */
using Newtonsoft.Json.Linq;

namespace YukkuriMovieMaker.Voice
{
    public class VOICEVOXCharacterSupportedFeatures
    {
        /// <summary>
        /// Permitted Synthesis Morph Settings
        /// </summary>
        public VOICEVOXCharacterMorphingSupport PermittedSynthesisMorphing { get; } = VOICEVOXCharacterMorphingSupport.Nothing;

        public VOICEVOXCharacterSupportedFeatures(JToken? json)
        {
            // A null token returns early, so the property keeps its initializer value, Nothing.
            if (json is null)
            {
                return;
            }

            // An unrecognized or missing "permitted_synthesis_morphing" value falls to All. This
            // is unlike a missing token, which gives Nothing.
            PermittedSynthesisMorphing = json?["permitted_synthesis_morphing"]?.Value<string>() switch
            {
                "ALL" => VOICEVOXCharacterMorphingSupport.All,
                "SELF_ONLY" => VOICEVOXCharacterMorphingSupport.SelfOnly,
                "NOTHING" => VOICEVOXCharacterMorphingSupport.Nothing,
                _ => VOICEVOXCharacterMorphingSupport.All,
            };
        }
    }
}
