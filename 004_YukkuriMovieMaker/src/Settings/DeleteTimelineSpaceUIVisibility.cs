/*
 * Three-way setting for the timeline space deletion UI. Default follows the default setting, while
 * Enabled and Disabled force it on or off. Each label and description is looked up on Texts by
 * resource key.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default is 0, so a zero-initialized value follows the default setting.
    /// </summary>
    public enum DeleteTimelineSpaceUIVisibility
    {
        /// <summary>
        /// 既定の設定に従います。
        /// </summary>
        [Display(Name = nameof(Texts.DeleteTimelineSpaceUIVisibilityDefaultName), Description = nameof(Texts.DeleteTimelineSpaceUIVisibilityDefaultDesc), ResourceType = typeof(Texts))]
        Default,
        /// <summary>
        /// 有効にします。
        /// </summary>
        [Display(Name = nameof(Texts.DeleteTimelineSpaceUIVisibilityEnabledName), Description = nameof(Texts.DeleteTimelineSpaceUIVisibilityEnabledDesc), ResourceType = typeof(Texts))]
        Enabled,
        /// <summary>
        /// 無効にします。
        /// </summary>
        [Display(Name = nameof(Texts.DeleteTimelineSpaceUIVisibilityDisabledName), Description = nameof(Texts.DeleteTimelineSpaceUIVisibilityDisabledDesc), ResourceType = typeof(Texts))]
        Disabled,
    }
}
