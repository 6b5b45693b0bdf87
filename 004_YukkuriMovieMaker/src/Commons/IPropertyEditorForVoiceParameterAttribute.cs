/*
 * Lets an attribute carry a VoiceDescription that may be null and can be reassigned.
 */
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Commons;

public interface IPropertyEditorForVoiceParameterAttribute
{
    VoiceDescription? VoiceDescription { get; set; }
}
