using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// How the field of view is applied: Perspective (the default) or a fixed camera distance.
/// Carried on <see cref="DrawDescription.FovMode"/> beside <see cref="DrawDescription.PerspectiveDistance"/>.
/// </summary>
public enum CameraFovMode
{
    [Display(Name = nameof(Texts.CameraFovModePerspectiveName), Description = nameof(Texts.CameraFovModePerspectiveDesc), ResourceType = typeof(Texts), Order = 1)]
    Perspective,
    [Display(Name = nameof(Texts.CameraFovModeFixedCameraName), Description = nameof(Texts.CameraFovModeFixedCameraDesc), ResourceType = typeof(Texts), Order = 2)]
    FixedCamera,
}
