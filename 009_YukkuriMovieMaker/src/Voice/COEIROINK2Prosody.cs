/*
 * Receives the prosody estimate: plain strings plus rows of moras, filled only by deserialization.
 */
using Newtonsoft.Json;

namespace YukkuriMovieMaker.Voice;
public class COEIROINK2Prosody
{
    [JsonProperty("plain")]
    public string[] Plain { get; private set; }
    [JsonProperty("detail")]
    public COEIROINK2Mora[][] Detail { get; private set; }
}
