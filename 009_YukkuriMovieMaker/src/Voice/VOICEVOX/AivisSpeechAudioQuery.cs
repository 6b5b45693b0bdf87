/*
 * Extends the VOICEVOX audio query with a tempo-dynamics scale, serialized as "tempoDynamicsScale"
 * and defaulting to 1.
 */
using Newtonsoft.Json;

namespace YukkuriMovieMaker.Voice.VOICEVOX
{
    class AivisSpeechAudioQuery : VOICEVOXAudioQuery
    {
        [JsonProperty(PropertyName = "tempoDynamicsScale")]
        public double TempoDynamicsScale { get => tempoDynamicsScale; set => Set(ref tempoDynamicsScale, value); }
        private double tempoDynamicsScale = 1;
    }
}
