/*
 * Which star corners get rounded: both kinds, only the outer ones or only the inner ones. Values
 * run 0 to 2 in declaration order, so Both is the default, and inserting a member shifts those
 * after it.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public enum StarCornerRoundTarget
    {
        [Display(Name = nameof(Texts.StarCornerRoundTargetBothName), Description = nameof(Texts.StarCornerRoundTargetBothDesc), ResourceType = typeof(Texts))]
        Both,
        [Display(Name = nameof(Texts.StarCornerRoundTargetOuterName), Description = nameof(Texts.StarCornerRoundTargetOuterDesc), ResourceType = typeof(Texts))]
        OuterOnly,
        [Display(Name = nameof(Texts.StarCornerRoundTargetInnerName), Description = nameof(Texts.StarCornerRoundTargetInnerDesc), ResourceType = typeof(Texts))]
        InnerOnly,
    }
}
