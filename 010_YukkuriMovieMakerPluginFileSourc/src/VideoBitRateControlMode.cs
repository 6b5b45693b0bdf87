/*
 * Chooses how the video rate is expressed: CBR, the zero default, writes VideoBitRate as b:v, and
 * Quality writes a crf:v value derived from VideoQuality.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public enum VideoBitRateControlMode
    {
        [Display(Name = nameof(Texts.VideoBitRateControlModeCBRName), Description = nameof(Texts.VideoBitRateControlModeCBRDesc), ResourceType = typeof(Texts))]
        CBR,
        [Display(Name = nameof(Texts.VideoBitRateControlModeQualityName), Description = nameof(Texts.VideoBitRateControlModeQualityDesc), ResourceType = typeof(Texts))]
        Quality,
    }
}
