/*
 * Flag values for the sides an automatic zoom fits to. WidthOnly is 1 and HeightOnly is 2, so
 * WidthHeight is 3, and HasFlag(WidthOnly) is true for both WidthOnly and WidthHeight.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// Sides the automatic zoom fits to; WidthHeight holds both flags.
    /// </summary>
    [Flags]
    public enum AutomaticZoomTarget
    {
        /// <summary>
        /// The localized name and description come from the Texts resources named here, not from
        /// the member name.
        /// </summary>
        [Display(Name = nameof(Texts.AutomaticZoomTargetWidthOnlyName), Description = nameof(Texts.AutomaticZoomTargetWidthOnlyDesc), ResourceType = typeof(Texts))]
        WidthOnly = 1,

        [Display(Name = nameof(Texts.AutomaticZoomTargetHeightOnlyName), Description = nameof(Texts.AutomaticZoomTargetHeightOnlyDesc), ResourceType = typeof(Texts))]
        HeightOnly = 2,

        [Display(Name = nameof(Texts.AutomaticZoomTargetWidthHeightName), Description = nameof(Texts.AutomaticZoomTargetWidthHeightDesc), ResourceType = typeof(Texts))]
        WidthHeight = WidthOnly | HeightOnly,
    }
}
