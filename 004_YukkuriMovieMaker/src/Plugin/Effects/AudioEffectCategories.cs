namespace YukkuriMovieMaker.Plugin.Effects
{
    /// <summary>
    /// The standard category keys of audio effects, like VideoEffectCategories; the audio effects
    /// name none of their own, so only the common keys (etc., template, plug-in) apply.
    /// </summary>
    public class AudioEffectCategories
    {
    }
}
