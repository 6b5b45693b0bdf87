/*
 * Common base for effects that read from an assignable upstream stream; Input must be set before
 * any read or seek.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;

internal abstract class EffectBase : AudioStreamBase, IAudioEffectProcessor
{
    public virtual IAudioStream Input { get; set; } = null!;
}
