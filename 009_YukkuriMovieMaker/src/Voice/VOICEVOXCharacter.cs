/*
 * Builds one character from a JSON speaker entry. Styles and the speaker UUID fall back to
 * built-in values for two named characters when the entry lacks them. The policy is then looked up
 * in the given speaker infos by the normalized UUID, and the morphing permission is parsed from
 * "supported_features". GetMorphingStyles combines that permission with the engine flag saved at
 * construction to list the styles offered as morph targets.
 */
using Newtonsoft.Json.Linq;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    public class VOICEVOXCharacter
    {
        public string Name { get; }
        public IEnumerable<VOICEVOXStyle> Styles { get; }
        public string? SpeakerUuid { get; }
        public string? Policy { get; }
        public VOICEVOXCharacterSupportedFeatures SupportedFeatures { get; }

        private readonly bool isEngineMorphingSupported;

        public VOICEVOXCharacter(JToken json, IEnumerable<VOICEVOXSpeakerInfo> speakerInfos, bool isEngineMorphingSupported)
        {
            // "name" is taken as always present, and the later fallbacks depend on it.
            Name = json["name"]!.Value<string>()!;
            // If "styles" is absent, ?. yields null and the fallback below runs. The ! only quiets
            // the nullable warning.
            Styles = json["styles"]?.Select(x => new VOICEVOXStyle(x)).ToArray()!;
            if (Styles is null)
            {
                // Any other name gets one placeholder style with ID -1. GetMorphingStyles uses the
                // same ID for its unselected entry.
                Styles = Name switch
                {
                    "四国めたん" => [new VOICEVOXStyle("あまあま", 0)],
                    "ずんだもん" => [new VOICEVOXStyle("あまあま", 1)],
                    _ => [new VOICEVOXStyle(Texts.VOICEVOXStyleNotFoundMessage, -1)],
                };
            }
            // Colons become underscores, so "a:b" becomes "a_b". That form is what gets compared
            // against the speaker infos below.
            SpeakerUuid = json["speaker_uuid"]?.Value<string>()?.Replace(":", "_");
            SpeakerUuid ??= Name switch
            {
                "四国めたん" => "7ffcb7ce-00ec-4bdc-82cd-45a8889e43ff",
                "ずんだもん" => "388f246b-8c41-4ac1-8e2d-5d79f3ff56d9",
                _ => null,
            };
            // The first info with an equal UUID supplies the policy. If no info matches, Policy
            // stays null.
            Policy = speakerInfos.Where(x => x.SpeakerUuid == SpeakerUuid).FirstOrDefault()?.Policy;
            // The token may be null here, and that constructor handles null by leaving morphing at
            // Nothing.
            SupportedFeatures = new VOICEVOXCharacterSupportedFeatures(json["supported_features"]);

            this.isEngineMorphingSupported = isEngineMorphingSupported;
        }

        public IEnumerable<VOICEVOXStyle> GetMorphingStyles(IEnumerable<VOICEVOXCharacter> characters)
        {
            var supported = SupportedFeatures.PermittedSynthesisMorphing;

            // Suppose the engine supports morphing and this character is All. If the list holds A
            // (All, 2 styles) and B (SelfOnly), only A's two styles appear, labelled "A / style".
            // With SelfOnly, only this character's own styles are listed. An unsupported engine or
            // Nothing gives an empty result.
            IEnumerable<VOICEVOXStyle> result = isEngineMorphingSupported switch
            {
                true when supported == VOICEVOXCharacterMorphingSupport.All => characters.Where(x => x.SupportedFeatures.PermittedSynthesisMorphing == VOICEVOXCharacterMorphingSupport.All).SelectMany(c => c.Styles.Select(s => new VOICEVOXStyle($"{c.Name} / {s.Name}", s.ID))),
                true when supported == VOICEVOXCharacterMorphingSupport.SelfOnly => Styles.Select(s => new VOICEVOXStyle($"{Name} / {s.Name}", s.ID)),
                _ => [],
            };

            // Unselected state guarantee
            List<VOICEVOXStyle> list = [new VOICEVOXStyle(Texts.ComboBoxUnselectedItemDisplay, -1)];
            // The unselected entry always comes first, so the list is never empty.
            list.AddRange(result);

            return list.AsReadOnly();
        }
    }
}
