/*
 * Unit choices for adding space: Frame, Seconds or Time, labelled from Texts resources. Frame is
 * declared first and is therefore 0, the value default(AddSpaceMode) gives.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum AddSpaceMode
    {
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddSpaceModeFrameName), Description = nameof(Texts.AddSpaceModeFrameDesc))]
        Frame,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddSpaceModeSecondsName), Description = nameof(Texts.AddSpaceModeSecondsDesc))]
        Seconds,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddSpaceModeTimeName), Description = nameof(Texts.AddSpaceModeTimeDesc))]
        Time
    }
}
