/*
 * Sets whether dropped text becomes a text item or a voice item; AsTextItem is 0.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum TextDropBehavior
    {
        [Display(Name = nameof(Texts.AsTextItem), ResourceType = typeof(Texts))]
        AsTextItem,
        [Display(Name = nameof(Texts.AsVoiceItem), ResourceType = typeof(Texts))]
        AsVoiceItem,
    }
}
