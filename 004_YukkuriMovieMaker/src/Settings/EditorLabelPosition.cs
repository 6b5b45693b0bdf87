/*
 * Left, center or right placement of editor labels. Each choice names its label and description
 * resources on Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Left is 0, so an unset value places labels on the left.
    /// </summary>
    public enum EditorLabelPosition
    {
        [Display(Name = nameof(Texts.EditorLabelPositionLeftName), Description = nameof(Texts.EditorLabelPositionLeftDesc), ResourceType = typeof(Texts))]
        Left,
        [Display(Name = nameof(Texts.EditorLabelPositionCenterName), Description = nameof(Texts.EditorLabelPositionCenterDesc), ResourceType = typeof(Texts))]
        Center,
        [Display(Name = nameof(Texts.EditorLabelPositionRightName), Description = nameof(Texts.EditorLabelPositionRightDesc), ResourceType = typeof(Texts))]
        Right,
    }
}
