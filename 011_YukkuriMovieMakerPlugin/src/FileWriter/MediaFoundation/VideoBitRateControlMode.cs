/*
 * Lists the bit-rate control modes the Media Foundation writer offers; each member's Display
 * attribute names resource keys in Texts for its localized label and description.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileWriter.MediaFoundation;

/// <summary>
/// The values are those of Media Foundation's eAVEncCommonRateControlMode, which the encoder takes as they stand.
/// </summary>
public enum VideoBitRateControlMode
{
    /// <summary>
    /// The numbers are written out because they are passed on unchanged, so reordering or inserting
    /// members must keep every existing value.
    /// </summary>
    [Display(Name = nameof(Texts.VideoBitRateControlModeCBRName), Description = nameof(Texts.VideoBitRateControlModeCBRDesc), ResourceType = typeof(Texts))]
    CBR = 0,
    [Display(Name = nameof(Texts.VideoBitRateControlModePeakConstrainedVBRName), Description = nameof(Texts.VideoBitRateControlModePeakConstrainedVBRDesc), ResourceType = typeof(Texts))]
    PeakConstrainedVBR = 1,
    [Display(Name = nameof(Texts.VideoBitRateControlModeUnconstrainedVBRName), Description = nameof(Texts.VideoBitRateControlModeUnconstrainedVBRDesc), ResourceType = typeof(Texts))]
    UnconstrainedVBR = 2,
    [Display(Name = nameof(Texts.VideoBitRateControlModeQualityName), Description = nameof(Texts.VideoBitRateControlModeQualityDesc), ResourceType = typeof(Texts))]
    Quality = 3,
    [Display(Name = nameof(Texts.VideoBitRateControlModeLowDelayVBRName), Description = nameof(Texts.VideoBitRateControlModeLowDelayVBRDesc), ResourceType = typeof(Texts))]
    LowDelayVBR = 4,
}
