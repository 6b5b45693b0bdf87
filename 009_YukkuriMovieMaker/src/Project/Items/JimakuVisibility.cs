/*
 * How a Jimaku is shown for an item: follow the character's setting, force it visible or hidden,
 * or use custom settings. Labels are Texts keys given through nameof, so a missing key is a
 * compile error.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public enum JimakuVisibility
    {
        /// <summary>
        /// Value 0, so default(JimakuVisibility) and any unset field of this type are
        /// UseCharacterSetting.
        /// </summary>
        [Display(Name = nameof(Texts.JimakuVisibilityUseCharacterSettingName), Description = nameof(Texts.JimakuVisibilityUseCharacterSettingDesc), ResourceType = typeof(Texts))]
        UseCharacterSetting = 0,
        [Display(Name = nameof(Texts.JimakuVisibilityVisibleName), Description = nameof(Texts.JimakuVisibilityVisibleDesc), ResourceType = typeof(Texts))]
        Visible = 1,
        [Display(Name = nameof(Texts.JimakuVisibilityHiddenName), Description = nameof(Texts.JimakuVisibilityHiddenDesc), ResourceType = typeof(Texts))]
        Hidden = 2,
        [Display(Name = nameof(Texts.JimakuVisibilityCustomName), Description = nameof(Texts.JimakuVisibilityCustomDesc), ResourceType = typeof(Texts))]
        Custom = 3,
    }
}
