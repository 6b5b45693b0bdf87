/*
 * An audio effect is itself an audio stream whose samples come from a settable Input stream, so
 * one effect can feed another.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;

/// <summary>
/// オーディオエフェクトのソース
/// </summary>
public interface IAudioEffectProcessor : IAudioStream
{
    IAudioStream Input { get; set; }
}
