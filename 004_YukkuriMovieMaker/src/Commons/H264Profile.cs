using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;
namespace YukkuriMovieMaker.Commons;

/// <summary>
/// H264ビデオのprofile_idc
/// </summary>
public enum H264Profile
{
    /// <summary>
    /// Left to the encoder (the value a setting holds before one is chosen)
    /// </summary>
    Auto = 0,
    /// <summary>
    /// Baseline profile
    /// </summary>
    [Display(Name = "H264ProfileBaselineName", Description = "H264ProfileBaselineDesc", ResourceType = typeof(Texts))]
    Baseline = 66,
    /// <summary>
    /// Main profile
    /// </summary>
    [Display(Name = "H264ProfileMainName", Description = "H264ProfileMainDesc", ResourceType = typeof(Texts))]
    Main = 77,
    /// <summary>
    /// Extended profile
    /// </summary>
    [Display(Name = "H264ProfileExtendedName", Description = "H264ProfileExtendedDesc", ResourceType = typeof(Texts))]
    Extended = 88,
    /// <summary>
    /// High profile
    /// </summary>
    [Display(Name = "H264ProfileHighName", Description = "H264ProfileHighDesc", ResourceType = typeof(Texts))]
    High = 100,
    /// <summary>
    /// High 10 profile
    /// </summary>
    [Display(Name = "H264ProfileHigh10Name", Description = "H264ProfileHigh10Desc", ResourceType = typeof(Texts))]
    High10 = 110,
    /// <summary>
    /// High 4:2:2 profile
    /// </summary>
    [Display(Name = "H264ProfileHigh422Name", Description = "H264ProfileHigh422Desc", ResourceType = typeof(Texts))]
    High422 = 122,
    /// <summary>
    /// High 4:4:4 profile
    /// </summary>
    [Display(Name = "H264ProfileHigh444Name", Description = "H264ProfileHigh444Desc", ResourceType = typeof(Texts))]
    High444 = 244,
}
