/*
 * Three camera field-of-view change modes, labelled from Texts keys and listed by Display Order as
 * None, Perspective, FixedCamera.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// The explicit values 1, 2 and 4 leave 0, the default of the type, without a named member.
    /// </summary>
    public enum CameraFovChangeMode
    {
        [Display(Name = nameof(Texts.CameraFovChangeModeNoneName), Description = nameof(Texts.CameraFovChangeModeNoneDesc), ResourceType = typeof(Texts), Order = 0)]
        None = 1,
        [Display(Name = nameof(Texts.CameraFovModePerspectiveName), Description = nameof(Texts.CameraFovModePerspectiveDesc), ResourceType = typeof(Texts), Order = 1)]
        Perspective = 2,
        [Display(Name = nameof(Texts.CameraFovModeFixedCameraName), Description = nameof(Texts.CameraFovModeFixedCameraDesc), ResourceType = typeof(Texts), Order = 2)]
        FixedCamera = 4,
    }
}
