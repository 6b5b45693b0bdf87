/*
 * Maps one mora of the engine's JSON (phoneme, hira, accent) to properties whose setters all go
 * through Set, which is inherited from UndoRedoable.
 */
using Newtonsoft.Json;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice;
public class COEIROINK2Mora : UndoRedoable
{
    private string? phoneme;
    [JsonProperty("phoneme")]
    public string? Phoneme
    {
        get => phoneme;
        set => Set(ref phoneme, value);
    }

    private string? hira;
    [JsonProperty("hira")]
    public string? Hira
    {
        get => hira;
        set => Set(ref hira, value);
    }

    private int accent;
    [JsonProperty("accent")]
    public int Accent
    {
        get => accent;
        set => Set(ref accent, value);
    }
}
