/*
 * Four cube rotation directions, Left, Right, Up and Down, numbered 0 to 3, each with a Display
 * attribute resolved against Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    public enum CubeRotationDirection
    {
        /// <summary>
        /// Name and Description use the same key, so both show one text; the other members follow
        /// this pattern.
        /// </summary>
        [Display(Name = nameof(Texts.CubeRotationDirectionLeftName), Description = nameof(Texts.CubeRotationDirectionLeftName), ResourceType = typeof(Texts))]
        Left,
        [Display(Name = nameof(Texts.CubeRotationDirectionRightName), Description = nameof(Texts.CubeRotationDirectionRightName), ResourceType = typeof(Texts))]
        Right,
        [Display(Name = nameof(Texts.CubeRotationDirectionUpName), Description = nameof(Texts.CubeRotationDirectionUpName), ResourceType = typeof(Texts))]
        Up,
        [Display(Name = nameof(Texts.CubeRotationDirectionDownName), Description = nameof(Texts.CubeRotationDirectionDownName), ResourceType = typeof(Texts))]
        Down,
    }
}
