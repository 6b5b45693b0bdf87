namespace YukkuriMovieMaker.Player.Audio.Effects
{
    /// <summary>
    /// An audio stream that processes the stream set as its Input.
    /// </summary>
    public abstract class AudioEffectProcessorBase : AudioStreamBase, IAudioEffectProcessor
    {
        public IAudioStream Input { get; set; } = null!;
    }
}
