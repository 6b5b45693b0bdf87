/*
 * Exposes one shared TALQu instance. It reports itself disabled, offers an empty model list, and
 * throws NotSupportedException for any synthesis call, whatever the arguments.
 */
namespace YukkuriMovieMaker.Voice;

/// <summary>
/// TALQu(ホストプログラム)との窓口。TALQuの連携方式はこのソースにないため、ここでは使えないものとして振る舞う:
/// 無効、モデルなし、合成は「利用できません」。
/// </summary>
internal class TALQuAPI
{
    public static TALQuAPI Default { get; } = new();

    public bool IsEnabled => false;

    public Task<string[]> GetModelsAsync() => Task.FromResult<string[]>([]);

    public Task SynthesisAsync(string model, string? text, TALQuVoiceParameter parameter, string filePath)
    {
        throw new NotSupportedException("TALQu is not available.");
    }
}
