using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// How a billboarded item turns to face the camera: on every axis (spherical, the default) or
/// only about the vertical axis (cylindrical). Set by the billboard effect on <see cref="DrawDescription.Billboard"/>.
/// </summary>
public enum BillboardMode
{
    [Display(Name = nameof(Texts.BillboardModeSphericalName), ResourceType = typeof(Texts))]
    Spherical,
    [Display(Name = nameof(Texts.BillboardModeCylindricalName), ResourceType = typeof(Texts))]
    Cylindrical,
}
