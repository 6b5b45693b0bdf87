using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;
namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie;

/// <summary>
/// How a face item drives the eyes or the mouth: the character's own animation, or held open or
/// closed.
/// </summary>
public enum AnimationMode
{
    [Display(Name = nameof(Texts.AnimationModeDefaultName), Description = nameof(Texts.AnimationModeDefaultDesc), ResourceType = typeof(Texts))]
    Default,
    [Display(Name = nameof(Texts.AnimationModeAlwaysOpenName), Description = nameof(Texts.AnimationModeAlwaysOpenDesc), ResourceType = typeof(Texts))]
    AlwaysOpen,
    [Display(Name = nameof(Texts.AnimationModeAlwaysCloseName), Description = nameof(Texts.AnimationModeAlwaysCloseDesc), ResourceType = typeof(Texts))]
    AlwaysClose,
}
