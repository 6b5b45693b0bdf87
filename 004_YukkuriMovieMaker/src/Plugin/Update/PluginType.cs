/*
 * Names the kinds of plugin as bit flags, so one value can hold several kinds at once, and gives
 * each kind a localized name and description. Each member's texts come from the Texts resource
 * class: with ResourceType set, DisplayAttribute treats Name and Description as property names on
 * Texts and looks them up there, rather than showing them as literal text.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Update
{
    /// <summary>
    /// Flags marks the values as meant to be combined and tested with bitwise operators. For
    /// example, VideoEffect | Voice is 1 + 4 = 5, and (x &amp; Voice) != 0 tests for Voice. Each
    /// member owns a distinct bit, so no combination collides with another.
    /// </summary>
    [Flags]
    public enum PluginType
    {
        [Display(Name = nameof(Texts.PluginTypeVideoEffectName), Description = nameof(Texts.PluginTypeVideoEffectDesc), ResourceType = typeof(Texts))]
        VideoEffect = 1 << 0,
        [Display(Name = nameof(Texts.PluginTypeAudioEffectName), Description = nameof(Texts.PluginTypeAudioEffectDesc), ResourceType = typeof(Texts))]
        AudioEffect = 1 << 1,
        [Display(Name = nameof(Texts.PluginTypeVoiceName), Description = nameof(Texts.PluginTypeVoiceDesc), ResourceType = typeof(Texts))]
        Voice = 1 << 2,
        [Display(Name = nameof(Texts.PluginTypeVideoWriterName), Description = nameof(Texts.PluginTypeVideoWriterDesc), ResourceType = typeof(Texts))]
        VideoWriter = 1 << 3,
        [Display(Name = nameof(Texts.PluginTypeVideoSourceName), Description = nameof(Texts.PluginTypeVideoSourceDesc), ResourceType = typeof(Texts))]
        VideoSource = 1 << 4,
        [Display(Name = nameof(Texts.PluginTypeAudioSourceName), Description = nameof(Texts.PluginTypeAudioSourceDesc), ResourceType = typeof(Texts))]
        AudioSource = 1 << 5,
        [Display(Name = nameof(Texts.PluginTypeImageSourceName), Description = nameof(Texts.PluginTypeImageSourceDesc), ResourceType = typeof(Texts))]
        ImageSource = 1 << 6,
        [Display(Name = nameof(Texts.PluginTypeTransitionName), Description = nameof(Texts.PluginTypeTransitionDesc), ResourceType = typeof(Texts))]
        Transition = 1 << 7,
        [Display(Name = nameof(Texts.PluginTypeShapeName), Description = nameof(Texts.PluginTypeShapeDesc), ResourceType = typeof(Texts))]
        Shape = 1 << 8,
        [Display(Name = nameof(Texts.PluginTypeTachieName), Description = nameof(Texts.PluginTypeTachieDesc), ResourceType = typeof(Texts))]
        Tachie = 1 << 9,
        [Display(Name = nameof(Texts.PluginTypeToolName), Description = nameof(Texts.PluginTypeToolDesc), ResourceType = typeof(Texts))]
        Tool = 1 << 10,
        [Display(Name = nameof(Texts.PluginTypeTextCompletionName), Description = nameof(Texts.PluginTypeTextCompletionDesc), ResourceType = typeof(Texts))]
        TextCompletion = 1 << 11,
        [Display(Name = nameof(Texts.PluginTypeBrushName), Description = nameof(Texts.PluginTypeBrushDesc), ResourceType = typeof(Texts))]
        Brush = 1 << 12,
        [Display(Name = nameof(Texts.PluginTypeTranscriptionName), Description = nameof(Texts.PluginTypeTranscriptionDesc), ResourceType = typeof(Texts))]
        Transcription = 1 << 13,
        /// <summary>
        /// 1 &lt;&lt; 31 sets the sign bit of the int under this enum, so Other equals int.MinValue
        /// (-2147483648) and compares lower than every other member. Bits 14 to 30 stay unused.
        /// </summary>
        [Display(Name = nameof(Texts.PluginTypeOtherName), Description = nameof(Texts.PluginTypeOtherDesc), ResourceType = typeof(Texts))]
        Other = 1 << 31
    }
}
