/*
 * Four swap directions numbered in declaration order, Right 0, Left 1, Up 2 and Down 3, so Right
 * is the default.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    public enum SwapDirection
    {
        /// <summary>
        /// Each member's Name and Description point to the same Texts key.
        /// </summary>
        [Display(Name = nameof(Texts.SwapDirectionRightName), Description = nameof(Texts.SwapDirectionRightName), ResourceType = typeof(Texts))]
        Right,
        [Display(Name = nameof(Texts.SwapDirectionLeftName), Description = nameof(Texts.SwapDirectionLeftName), ResourceType = typeof(Texts))]
        Left,
        [Display(Name = nameof(Texts.SwapDirectionUpName), Description = nameof(Texts.SwapDirectionUpName), ResourceType = typeof(Texts))]
        Up,
        [Display(Name = nameof(Texts.SwapDirectionDownName), Description = nameof(Texts.SwapDirectionDownName), ResourceType = typeof(Texts))]
        Down,
    }
}
