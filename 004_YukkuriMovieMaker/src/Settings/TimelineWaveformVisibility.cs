/*
 * Sets when the timeline shows waveforms: by default, always, on mouse-over, or never. Each choice
 * has a localized name and description from Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default is 0, so an unset value follows the default setting. Disabled (3) is the never-shown
    /// choice.
    /// </summary>
    public enum TimelineWaveformVisibility
    {
        [Display(Name = nameof(Texts.TimelineWaveformVisibilityDefaultName), Description = nameof(Texts.TimelineWaveformVisibilityDefaultDesc), ResourceType = typeof(Texts))]
        Default,
        /// <summary>
        /// 常に表示
        /// </summary>
        [Display(Name = nameof(Texts.TimelineWaveformVisibilityAlwaysName), Description = nameof(Texts.TimelineWaveformVisibilityAlwaysDesc), ResourceType = typeof(Texts))]
        Always,
        /// <summary>
        /// マウスオーバーで表示
        /// </summary>
        [Display(Name = nameof(Texts.TimelineWaveformVisibilityOnMouseOverName), Description = nameof(Texts.TimelineWaveformVisibilityOnMouseOverDesc), ResourceType = typeof(Texts))]
        OnMouseOver,
        /// <summary>
        /// 表示しない
        /// </summary>
        [Display(Name = nameof(Texts.TimelineWaveformVisibilityDisabledName), Description = nameof(Texts.TimelineWaveformVisibilityDisabledDesc), ResourceType = typeof(Texts))]
        Disabled,
    }
}
