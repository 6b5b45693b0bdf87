using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileWriter.MediaFoundation;

/// <summary>
/// OneClickSetting computes the bit rate from the export size, length, profile and level; Custom
/// keeps what the user entered.
/// </summary>
public enum VideoBitRateMode
{
    [Display(Name = nameof(Texts.VideoBitRateModeAutoName), Description = nameof(Texts.VideoBitRateModeAutoDesc), ResourceType = typeof(Texts))]
    OneClickSetting,
    [Display(Name = nameof(Texts.VideoBitRateModeCustomName), Description = nameof(Texts.VideoBitRateModeCustomDesc), ResourceType = typeof(Texts))]
    Custom,
}
