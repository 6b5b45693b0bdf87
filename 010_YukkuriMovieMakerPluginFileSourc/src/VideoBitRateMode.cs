/*
 * Decides whether the video builder adds any rate control at all: None skips it, while Auto and
 * Custom both let VideoBitRateControlMode pick b:v or crf:v, because the builder only tests for
 * None.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public enum VideoBitRateMode
    {
        [Display(Name = nameof(Texts.VideoBitRateModeAutoName), Description = nameof(Texts.VideoBitRateModeAutoDesc), ResourceType = typeof(Texts))]
        Auto,
        [Display(Name = nameof(Texts.VideoBitRateModeCustomName), Description = nameof(Texts.VideoBitRateModeCustomDesc), ResourceType = typeof(Texts))]
        Custom,
        [Display(Name = nameof(Texts.VideoBitRateModeNoneName), Description = nameof(Texts.VideoBitRateModeNoneDesc), ResourceType = typeof(Texts))]
        None,
    }
}
