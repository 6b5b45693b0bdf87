/*
 * Lists when control points are shown: by default, when selected, when the mouse is over the
 * preview, or never. Each member's Display attribute gives resource keys on Texts for its
 * localized name and description.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default is 0, so an unset field follows the default setting. The members have no explicit
    /// numbers, so inserting or reordering them changes their numeric values.
    /// </summary>
    public enum ControlPointVisibility
    {
        /// <summary>
        /// 既定の設定に従います
        /// </summary>
        [Display(Name = nameof(Texts.ControlPointVisibilityDefaultName), Description = nameof(Texts.ControlPointVisibilityDefaultDesc), ResourceType = typeof(Texts))]
        Default,
        /// <summary>
        /// 選択時に表示
        /// </summary>
        [Display(Name = nameof(Texts.ControlPointVisibilityOnSelectedName), Description = nameof(Texts.ControlPointVisibilityOnSelectedDesc), ResourceType = typeof(Texts))]
        OnSelected,
        /// <summary>
        /// プレビューの上にマウスを移動したとき
        /// </summary>
        [Display(Name = nameof(Texts.ControlPointVisibilityOnMouseOverPreviewAreaName), Description = nameof(Texts.ControlPointVisibilityOnMouseOverPreviewAreaDesc), ResourceType = typeof(Texts))]
        OnMouseOverPreviewArea,
        /// <summary>
        /// 表示しない
        /// </summary>
        [Display(Name = nameof(Texts.ControlPointVisibilityNeverName), Description = nameof(Texts.ControlPointVisibilityNeverDesc), ResourceType = typeof(Texts))]
        Never,
    }
}
