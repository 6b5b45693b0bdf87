/*
 * Holds one voice actor entry read from JSON, with each property bound to a camelCase key. A key
 * absent from the JSON keeps the initializer value, so a missing speed reads 1 and missing levels
 * read 0.1.
 */
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Voice.NijiVoice
{
    class NijiVoiceActor : Bindable
    {
        /// <summary>
        /// Written through Bindable's Set rather than as an auto-property like the JSON-mapped
        /// fields below, and starts as true.
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            set => Set(ref isEnabled, value);
        }

        private bool isEnabled = true;

        [JsonProperty("name")]
        public string Name { get; set; } = "";

        [JsonProperty("id")]
        public string Id { get; set; } = "";

        [JsonProperty("recommendedVoiceSpeed")]
        public double RecommendedVoiceSpeed { get; set; } = 1;

        [JsonProperty("recommendedEmotionalLevel")]
        public double RecommendedEmotionalLevel { get; set; } = 0.1;

        [JsonProperty("recommendedSoundDuration")]
        public double RecommendedSoundDuration { get; set; } = 0.1;

        [JsonProperty("smallImageUrl")]
        public string SmallImageUrl { get; set; } = "";

        [JsonProperty("sampleVoiceUrl")]
        public string SampleVoiceUrl { get; set; } = "";
    }
}
