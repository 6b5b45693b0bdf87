/*
 * How an item's size is given: SizeAspect or separate width and height. SizeAspect is implicitly 0
 * and so the default.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public enum SizeMode
    {
        [Display(Name = nameof(Texts.SizeModeSizeAspectName), Description = nameof(Texts.SizeModeSizeAspectDesc), ResourceType = typeof(Texts))]
        SizeAspect,

        [Display(Name = nameof(Texts.SizeModeWidthHeightName), Description = nameof(Texts.SizeModeWidthHeightDesc), ResourceType = typeof(Texts))]
        WidthHeight,
    }
}
