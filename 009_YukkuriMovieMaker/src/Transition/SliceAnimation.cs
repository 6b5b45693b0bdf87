/*
 * Holds two option sets for a slice transition. SliceAnimationStart says where slicing begins
 * (left, right, center or outside), and SliceAnimationDirection says which way the slices move
 * (up, down or alternating). Each member's Display attribute points at a localized string in
 * Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// Left is 0, so it is the default start.
    /// </summary>
    public enum SliceAnimationStart
    {

        [Display(Name = nameof(Texts.SliceAnimationStartLeftName), Description = nameof(Texts.SliceAnimationStartLeftName), ResourceType = typeof(Texts))]
        Left,
        [Display(Name = nameof(Texts.SliceAnimationStartRightName), Description = nameof(Texts.SliceAnimationStartRightName), ResourceType = typeof(Texts))]
        Right,
        [Display(Name = nameof(Texts.SliceAnimationStartCenterName), Description = nameof(Texts.SliceAnimationStartCenterName), ResourceType = typeof(Texts))]
        Center,
        [Display(Name = nameof(Texts.SliceAnimationStartOutsideName), Description = nameof(Texts.SliceAnimationStartOutsideName), ResourceType = typeof(Texts))]
        Outside
    }

    /// <summary>
    /// Up is 0, so it is the default direction.
    /// </summary>
    public enum SliceAnimationDirection
    {
        [Display(Name = nameof(Texts.SliceAnimationDirectionUpName), Description = nameof(Texts.SliceAnimationDirectionUpName), ResourceType = typeof(Texts))]
        Up,
        [Display(Name = nameof(Texts.SliceAnimationDirectionDownName), Description = nameof(Texts.SliceAnimationDirectionDownName), ResourceType = typeof(Texts))]
        Down,
        /// <summary>
        /// Alternating is a third choice beside Up and Down, not a combination of them, since this
        /// enum is not marked with Flags.
        /// </summary>
        [Display(Name = nameof(Texts.SliceAnimationDirectionAlternatingName), Description = nameof(Texts.SliceAnimationDirectionAlternatingName), ResourceType = typeof(Texts))]
        Alternating
    }
}
