/*
 * JSON shape of the voice-actor list reply; it defaults to an empty array.
 */
using Newtonsoft.Json;

namespace YukkuriMovieMaker.Voice.NijiVoice
{
    internal class NijiVoiceVoiceActorsResponse
    {
        [JsonProperty("voiceActors")]
        public NijiVoiceActor[] VoiceActors { get; set; } = [];
    }
}
