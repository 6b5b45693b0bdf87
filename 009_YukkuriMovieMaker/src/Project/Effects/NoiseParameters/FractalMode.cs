/*
 * Three fractal modes, Normal, Turbulence and Ridged, whose Display Name and Description are
 * resource keys into Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.NoiseParameters
{
    /// <summary>
    /// Normal is 0 and so the default value.
    /// </summary>
    public enum FractalMode
    {
        [Display(Name = nameof(Texts.FractalModeNormalName), Description = nameof(Texts.FractalModeNormalDesc), ResourceType = typeof(Texts))]
        Normal,
        [Display(Name = nameof(Texts.FractalModeTurbulenceName), Description = nameof(Texts.FractalModeTurbulenceDesc), ResourceType = typeof(Texts))]
        Turbulence,
        [Display(Name = nameof(Texts.FractalModeRidgedName), Description = nameof(Texts.FractalModeRidgedDesc), ResourceType = typeof(Texts))]
        Ridged,
    }
}
