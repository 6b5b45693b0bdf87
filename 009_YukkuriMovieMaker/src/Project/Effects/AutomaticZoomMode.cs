/*
 * Flag values for the directions an automatic zoom may scale in. UpOnly is 1 and DownOnly is 2, so
 * UpDown is 3, and a bit test such as HasFlag(UpOnly) is true for both UpOnly and UpDown.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// Directions the automatic zoom may scale in; UpDown holds both flags.
    /// </summary>
    [Flags]
    public enum AutomaticZoomMode
    {
        /// <summary>
        /// The Display attribute holds the resource keys whose localized name and description the
        /// UI shows.
        /// </summary>
        [Display(Name = nameof(Texts.AutomaticZoomModeUpOnlyName), Description = nameof(Texts.AutomaticZoomModeUpOnlyDesc), ResourceType = typeof(Texts))]
        UpOnly = 1,

        [Display(Name = nameof(Texts.AutomaticZoomModeDownOnlyName), Description = nameof(Texts.AutomaticZoomModeDownOnlyDesc), ResourceType = typeof(Texts))]
        DownOnly = 2,

        [Display(Name = nameof(Texts.AutomaticZoomModeUpDownName), Description = nameof(Texts.AutomaticZoomModeUpDownDesc), ResourceType = typeof(Texts))]
        UpDown = UpOnly | DownOnly,
    }
}
