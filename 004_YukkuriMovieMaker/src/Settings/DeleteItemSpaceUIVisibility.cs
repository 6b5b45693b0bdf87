/*
 * Three-way setting for the item space deletion UI. Default follows the default setting, while
 * Enabled and Disabled force it on or off. Each label and description comes from Texts through the
 * Display attribute.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default is 0, so a zero-initialized value follows the default setting.
    /// </summary>
    public enum DeleteItemSpaceUIVisibility
    {
        /// <summary>
        /// 既定の設定に従います。
        /// </summary>
        [Display(Name = nameof(Texts.DeleteItemSpaceUIVisibilityDefaultName), Description = nameof(Texts.DeleteItemSpaceUIVisibilityDefaultDesc), ResourceType = typeof(Texts))]
        Default,
        /// <summary>
        /// 有効にします。
        /// </summary>
        [Display(Name = nameof(Texts.DeleteItemSpaceUIVisibilityEnabledName), Description = nameof(Texts.DeleteItemSpaceUIVisibilityEnabledDesc), ResourceType = typeof(Texts))]
        Enabled,
        /// <summary>
        /// 無効にします。
        /// </summary>
        [Display(Name = nameof(Texts.DeleteItemSpaceUIVisibilityDisabledName), Description = nameof(Texts.DeleteItemSpaceUIVisibilityDisabledDesc), ResourceType = typeof(Texts))]
        Disabled,
    }
}
