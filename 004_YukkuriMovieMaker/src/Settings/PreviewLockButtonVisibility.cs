/*
 * Default, visible or hidden state of the preview lock button, with only a name resource from
 * Texts for each choice.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default is 0, so an unset value follows the default setting.
    /// </summary>
    public enum PreviewLockButtonVisibility
    {
        /// <summary>
        /// 既定の設定に従います。
        /// </summary>
        [Display(Name = nameof(Texts.PreviewLockButtonDefaultName), ResourceType = typeof(Texts))]
        Default,
        /// <summary>
        /// 表示します。
        /// </summary>
        [Display(Name = nameof(Texts.PreviewLockButtonVisibilityName), ResourceType = typeof(Texts))]
        Visible,
        /// <summary>
        /// 表示しません。
        /// </summary>
        [Display(Name = nameof(Texts.PreviewLockButtonHiddenName), ResourceType = typeof(Texts))]
        Hidden,
    }
}
