/*
 * Image interpolation choices with explicit values 0 to 5, plus Default at -1. Display.Order sorts
 * them for UI lists, and Texts supplies their localized names and descriptions.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Every value is explicit, so reordering the members does not renumber them.
    /// </summary>
    public enum InterpolationMode
    {
        /// <summary>
        /// Default is -1, not 0, so a zero-initialized field holds NearestNeighbor rather than
        /// Default. Order = -1 puts it first in ordered lists.
        /// </summary>
        [Display(Name = nameof(Texts.InterpolationModeDefaultName), Description = nameof(Texts.InterpolationModeDefaultDesc), Order = -1, ResourceType = typeof(Texts))]
        Default = -1,
        [Display(Name = nameof(Texts.InterpolationModeNearestNeighborName), Description = nameof(Texts.InterpolationModeNearestNeighborDesc), Order = 0, ResourceType = typeof(Texts))]
        NearestNeighbor = 0,
        [Display(Name = nameof(Texts.InterpolationModeLinearName), Description = nameof(Texts.InterpolationModeLinearDesc), Order = 1, ResourceType = typeof(Texts))]
        Linear = 1,
        /// <summary>
        /// バイキュービック
        /// </summary>
        [Display(Name = nameof(Texts.InterpolationModeCubicName), Description = nameof(Texts.InterpolationModeCubicDesc), Order = 2, ResourceType = typeof(Texts))]
        Cubic = 2,
        /// <summary>
        /// マルチサンプリング バイリニア
        /// </summary>
        [Display(Name = nameof(Texts.InterpolationModeMultiSampleLinearName), Description = nameof(Texts.InterpolationModeMultiSampleLinearDesc), Order = 3, ResourceType = typeof(Texts))]
        MultiSampleLinear = 3,
        /// <summary>
        /// AutoGenerateField = false marks Anisotropic to be left out of automatically generated
        /// fields. The value 4 stays valid and can still be set in code.
        /// </summary>
        [Display(Name = nameof(Texts.InterpolationModeAnisotropicName), Description = nameof(Texts.InterpolationModeAnisotropicDesc), Order = 4, AutoGenerateField = false, ResourceType = typeof(Texts))]
        Anisotropic = 4,
        [Display(Name = nameof(Texts.InterpolationModeHighQualityCubicName), Description = nameof(Texts.InterpolationModeHighQualityCubicDesc), Order = 5, ResourceType = typeof(Texts))]
        HighQualityCubic = 5,
    }
}
