/*
 * Four base lines, Top, Bottom, Left and Right, numbered 0 to 3, with Display names and
 * descriptions from Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// With no access modifier, the enum is internal to its assembly.
    /// </summary>
    enum GetUpBaseLine
    {
        [Display(Name = nameof(Texts.BaseLineTopName), Description = nameof(Texts.BaseLineTopDesc), ResourceType = typeof(Texts))]
        Top,
        [Display(Name = nameof(Texts.BaseLineBottomName), Description = nameof(Texts.BaseLineBottomDesc), ResourceType = typeof(Texts))]
        Bottom,
        [Display(Name = nameof(Texts.BaseLineLeftName), Description = nameof(Texts.BaseLineLeftDesc), ResourceType = typeof(Texts))]
        Left,
        [Display(Name = nameof(Texts.BaseLineRightName), Description = nameof(Texts.BaseLineRightDesc), ResourceType = typeof(Texts))]
        Right,
    }
}
