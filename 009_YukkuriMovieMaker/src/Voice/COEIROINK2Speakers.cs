/*
 * Deserialization targets for the engine's speaker list. Each speaker has a name, a UUID, an
 * optional version and its styles, and each style has a name and a numeric id. Private setters
 * leave the filling to JSON.
 */
using Newtonsoft.Json;

namespace YukkuriMovieMaker.Voice;
internal class COEIROINK2Speaker
{
    [JsonProperty("speakerName")]
    public string SpeakerName { get; private set; }
    [JsonProperty("speakerUuid")]
    public string SpeakerUuid { get; private set; }
    [JsonProperty("styles")]
    public COEIROINK2Style[] Styles { get; private set; }
    [JsonProperty("version")]
    public string? Version { get; private set; }
}

public class COEIROINK2Style
{
    [JsonProperty("styleName")]
    public string StyleName { get; private set; }
    [JsonProperty("styleId")]
    public int StyleId { get; private set; }
}
