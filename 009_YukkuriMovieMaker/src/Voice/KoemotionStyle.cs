/*
 * Speaking styles offered for Koemotion voices, each with a label and description localized
 * through Texts. Every member has an explicit value from 0 to 7, so stored numbers keep their
 * meaning even if members are reordered, and Auto at 0 is the default.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    enum KoemotionStyle
    {
        /// <summary>
        /// Auto is 0, so an unset or zero-filled value reads as Auto rather than as any named
        /// emotion.
        /// </summary>
        [Display(Name = nameof(Texts.KoemotionStyleAutoName), Description = nameof(Texts.KoemotionStyleAutoDesc), ResourceType = typeof(Texts))]
        Auto = 0,
        [Display(Name = nameof(Texts.KoemotionStyleTalkName), Description = nameof(Texts.KoemotionStyleTalkDesc), ResourceType = typeof(Texts))]
        Talk = 1,
        [Display(Name = nameof(Texts.KoemotionStyleHappyName), Description = nameof(Texts.KoemotionStyleHappyDesc), ResourceType = typeof(Texts))]
        Happy = 2,
        [Display(Name = nameof(Texts.KoemotionStyleSadName), Description = nameof(Texts.KoemotionStyleSadDesc), ResourceType = typeof(Texts))]
        Sad = 3,
        [Display(Name = nameof(Texts.KoemotionStyleAngryName), Description = nameof(Texts.KoemotionStyleAngryDesc), ResourceType = typeof(Texts))]
        Angry = 4,
        [Display(Name = nameof(Texts.KoemotionStyleFearName), Description = nameof(Texts.KoemotionStyleFearDesc), ResourceType = typeof(Texts))]
        Fear = 5,
        [Display(Name = nameof(Texts.KoemotionStyleSurprisedName), Description = nameof(Texts.KoemotionStyleSurprisedDesc), ResourceType = typeof(Texts))]
        Surprised = 6,
        [Display(Name = nameof(Texts.KoemotionStyleWhisperName), Description = nameof(Texts.KoemotionStyleWhisperDesc), ResourceType = typeof(Texts))]
        Whisper = 7,
    }
}
