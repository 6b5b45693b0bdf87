using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;
namespace YukkuriMovieMaker.Commons;

/// <summary>
/// イージングモード
/// </summary>
public enum EasingMode
{
    /// <summary>
    /// 加速
    /// </summary>
    [Display(Name = "EasingModeInName", Description = "EasingModeInDesc", ResourceType = typeof(Texts))]
    In = 1,
    /// <summary>
    /// 減速
    /// </summary>
    [Display(Name = "EasingModeOutName", Description = "EasingModeOutDesc", ResourceType = typeof(Texts))]
    Out = 2,
    /// <summary>
    /// 加速後減速
    /// </summary>
    [Display(Name = "EasingModeInOutName", Description = "EasingModeInOutDesc", ResourceType = typeof(Texts))]
    InOut = 3,
    /// <summary>
    /// 減速後加速
    /// </summary>
    [Display(Name = "EasingModeOutInName", Description = "EasingModeOutInDesc", ResourceType = typeof(Texts))]
    OutIn = 4,
}
