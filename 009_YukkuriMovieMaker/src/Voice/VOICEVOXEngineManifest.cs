/*
 * Reads an engine manifest from a JSON object, taking each text field by key and falling back to
 * the caller's uuid. The resulting Uuid is cleared when it equals the dummy value and otherwise
 * has colons replaced.
 */
using Newtonsoft.Json.Linq;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// VOICEVOX EngineのManifest
    /// </summary>
    public class VOICEVOXEngineManifest
    {
        public VOICEVOXEngineManifest(string uuid, JObject json)
        {
            // Without JSON only Uuid is set; SupportedFeatures keeps its new(null) initializer.
            if (json is null)
            {
                Uuid = uuid;
                return;
            }

            Name = json["name"]?.Value<string>();
            BrandName = json["brand_name"]?.Value<string>();
            // A manifest uuid takes precedence over the argument.
            Uuid = json["uuid"]?.Value<string>() ?? uuid;
            Url = json["url"]?.Value<string>();
            TermsOfService = json["terms_of_service"]?.Value<string>();
            SupportedFeatures = new(json["supported_features"]);

            if (Uuid == VOICEVOXAPI.DummyUuid)
            {
                Uuid = null;
            }
            // Runs after the dummy check, so "a:b" becomes "a_b", and null stays null.
            Uuid = Uuid?.Replace(":", "_");
        }
        public string Name { get; }
        public string BrandName { get; }
        public string Uuid { get; }
        public string Url { get; }
        public string TermsOfService { get; }
        public VOICEVOXSupportedFeatures SupportedFeatures { get; } = new(null);
    }
}
