/*
 * Persists which speaker a voice uses as its API and ID pair. The speaker object is not serialized
 * and must be supplied again with SetSpeaker after loading.
 */
namespace YukkuriMovieMaker.Plugin.Voice;

public class VoiceDescription
{
    [Newtonsoft.Json.JsonProperty]
    public string API { get; private set; }
    [Newtonsoft.Json.JsonProperty]
    public string Arg { get; private set; }

    /// <summary>
    /// Gives the engine and speaker names joined by " / ", or whichever one is non-empty. It is
    /// empty while no speaker is set, as right after deserialization.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public string Display => Speaker is not null ? ((Speaker?.EngineName, Speaker?.SpeakerName) is var (e, s) ? (string.IsNullOrEmpty(e) ? s : string.IsNullOrEmpty(s) ? e : e + " / " + s) : string.Empty) : string.Empty;

    [Newtonsoft.Json.JsonIgnore]
    public IVoiceSpeaker Speaker { get; private set; }

    [Obsolete("JsonSerializer用")]
    public VoiceDescription()
    {
        API = string.Empty;
        Arg = string.Empty;
        Speaker = null!;
    }

    public VoiceDescription(IVoiceSpeaker speaker)
    {
        API = speaker.API;
        Arg = speaker.ID;
        Speaker = speaker;
    }

    public void SetSpeaker(IVoiceSpeaker speaker)
    {
        API = speaker.API;
        Arg = speaker.ID;
        Speaker = speaker;
    }
}
