/*
 * Four flip directions, Left, Right, Up and Down, numbered 0 to 3 and labelled from Texts by their
 * Display attributes.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    public enum FlipDirection
    {
        /// <summary>
        /// Every member's Description reuses its Name key, so both resolve to the same string.
        /// </summary>
        [Display(Name = nameof(Texts.FlipDirectionLeftName), Description = nameof(Texts.FlipDirectionLeftName), ResourceType = typeof(Texts))]
        Left,
        [Display(Name = nameof(Texts.FlipDirectionRightName), Description = nameof(Texts.FlipDirectionRightName), ResourceType = typeof(Texts))]
        Right,
        [Display(Name = nameof(Texts.FlipDirectionUpName), Description = nameof(Texts.FlipDirectionUpName), ResourceType = typeof(Texts))]
        Up,
        [Display(Name = nameof(Texts.FlipDirectionDownName), Description = nameof(Texts.FlipDirectionDownName), ResourceType = typeof(Texts))]
        Down,
    }
}
