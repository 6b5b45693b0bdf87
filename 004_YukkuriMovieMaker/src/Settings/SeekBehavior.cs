/*
 * Sets what seeking does to playback: follow the default, pause if it was playing, or keep the
 * current playback state either way. Labels come from Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default is 0, the value an unset field holds.
    /// </summary>
    public enum SeekBehavior
    {
        /// <summary>
        /// 既定の設定に従います
        /// </summary>
        [Display(Name = nameof(Texts.SeekBehaviorDefaultName), ResourceType = typeof(Texts))]
        Default,
        /// <summary>
        /// 再生していた場合は一時停止
        /// </summary>
        [Display(Name = nameof(Texts.SeekBehaviorPauseName), ResourceType = typeof(Texts))]
        Pause,

        /// <summary>
        /// 再生していたかどうかに関わらず現在の再生状態を保持
        /// </summary>
        [Display(Name = nameof(Texts.SeekBehaviorPreservePlaybackStateName), ResourceType = typeof(Texts))]
        PreservePlaybackState,
    }
}
