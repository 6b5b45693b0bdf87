using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;
namespace YukkuriMovieMaker.Commons;

/// <summary>
/// イージング関数の種類
/// </summary>
public enum EasingType
{
    /// <summary>
    /// 線形
    /// </summary>
    [Display(Name = "EasingTypeLinearName", Description = "EasingTypeLinearDesc", ResourceType = typeof(Texts))]
    Linear = 1,
    /// <summary>
    /// サイン
    /// </summary>
    [Display(Name = "EasingTypeSineName", Description = "EasingTypeSineDesc", ResourceType = typeof(Texts))]
    Sine = 2,
    /// <summary>
    /// 二次関数
    /// </summary>
    [Display(Name = "EasingTypeQuadName", Description = "EasingTypeQuadDesc", ResourceType = typeof(Texts))]
    Quad = 3,
    /// <summary>
    /// 三次関数
    /// </summary>
    [Display(Name = "EasingTypeCubicName", Description = "EasingTypeCubicDesc", ResourceType = typeof(Texts))]
    Cubic = 4,
    /// <summary>
    /// 四次関数
    /// </summary>
    [Display(Name = "EasingTypeQuartName", Description = "EasingTypeQuartDesc", ResourceType = typeof(Texts))]
    Quart = 5,
    /// <summary>
    /// 五次関数
    /// </summary>
    [Display(Name = "EasingTypeQuintName", Description = "EasingTypeQuintDesc", ResourceType = typeof(Texts))]
    Quint = 6,
    /// <summary>
    /// 指数関数
    /// </summary>
    [Display(Name = "EasingTypeExpoName", Description = "EasingTypeExpoDesc", ResourceType = typeof(Texts))]
    Expo = 7,
    /// <summary>
    /// 円
    /// </summary>
    [Display(Name = "EasingTypeCircName", Description = "EasingTypeCircDesc", ResourceType = typeof(Texts))]
    Circ = 8,
    /// <summary>
    /// バック
    /// </summary>
    [Display(Name = "EasingTypeBackName", Description = "EasingTypeBackDesc", ResourceType = typeof(Texts))]
    Back = 9,
    /// <summary>
    /// エラスティック
    /// </summary>
    [Display(Name = "EasingTypeElasticName", Description = "EasingTypeElasticDesc", ResourceType = typeof(Texts))]
    Elastic = 10,
    /// <summary>
    /// バウンス
    /// </summary>
    [Display(Name = "EasingTypeBounceName", Description = "EasingTypeBounceDesc", ResourceType = typeof(Texts))]
    Bounce = 11,
    /// <summary>
    /// ジャンプ
    /// </summary>
    [Display(Name = "EasingTypeJumpName", Description = "EasingTypeJumpDesc", ResourceType = typeof(Texts))]
    Jump = 12,
}
