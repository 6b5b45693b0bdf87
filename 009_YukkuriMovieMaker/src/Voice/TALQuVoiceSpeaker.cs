/*
 * Adapts a TALQu model ID to the voice speaker interface by deriving the engine, name and credits
 * from the ID string and handing synthesis to the shared TALQuAPI instance. IDs starting with
 * "TALQu2:" report engine TALQu2 and use the rest of the ID as the speaker name. Any other ID
 * reports TALQu3 and uses the whole ID as the name. CreateVoiceAsync normalizes the text, writes
 * audio to the given path and returns null on both paths, so it produces no pronunciation data.
 */
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Voice;

internal class TALQuVoiceSpeaker(string model) : IVoiceSpeaker
{
    public string EngineName => ID.StartsWith("TALQu2:") ? "TALQu2" : "TALQu3";
    /// <summary>
    /// "TALQu2:" is seven characters, so ID[7..] drops exactly the prefix; "TALQu2:Minato" gives
    /// "Minato".
    /// </summary>
    public string SpeakerName => ID.StartsWith("TALQu2:") ? ID[7..] : ID;
    public string API => "TALQu";
    public string ID { get; } = model;
    public bool IsVoiceDataCachingRequired => false;
    public SupportedTextFormat Format => SupportedTextFormat.Text;
    public IVoiceLicense? License => null;
    public IVoiceResource? Resource => null;
    /// <summary>
    /// Exact name match against the table below; a speaker not listed gets a null author and
    /// content id.
    /// </summary>
    public string? SpeakerAuthor => details.FirstOrDefault(x => x.Name == SpeakerName)?.Author;
    public string? SpeakerContentId => details.FirstOrDefault(x => x.Name == SpeakerName)?.ContentId;
    public string? EngineAuthor => "Minato";
    public string? EngineContentId => "sm38316680";

    private static readonly SpeakerDetails[] details = [
        new ("Minato","Minato","nc251834"),
        new ("Minato_em","Minato","nc251834"),
        new ("十九モチ","Minato","nc251834"),
        new ("こちぇ","Kaede","sm33867633"),
        new ("こちぇX","Kaede","sm33867633"),
        new ("こちぇZ","Kaede","sm33867633"),
        new ("コル音イム","Aozora","sm39821620"),
        new ("とと音エクハル","Aozora","sm40675156"),
        ];
    private record SpeakerDetails(string Name, string Author, string ContentId);

    public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
    {
        throw new NotSupportedException();
    }
    public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
    {
        if (!TALQuAPI.Default.IsEnabled)
        {
            return null;
        }

        text = text?
            .Replace("\r\n", "")
            .Replace("\r", "")
            .Replace("\n", "")
            .Replace(" ", "\u3000")
            .Replace(",", "、");

        // A parameter of another type is replaced with defaults instead of being rejected.
        var nnParameter = parameter as TALQuVoiceParameter ?? new();

        await TALQuAPI.Default.SynthesisAsync(ID, text, nnParameter, filePath);

        return null;
    }
    public IVoiceParameter CreateVoiceParameter()
    {
        return new TALQuVoiceParameter();
    }
    public bool IsMatch(string api, string id)
    {
        return API == api && ID == id;
    }
    public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
    {
        // An existing TALQu parameter is kept as is; any other type is replaced with fresh
        // defaults.
        if (currentParameter is TALQuVoiceParameter)
        {
            return currentParameter;
        }
        return CreateVoiceParameter();
    }
}
