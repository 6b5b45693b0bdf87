/*
 * Three cell distance metrics, Euclidean, Manhattan and Chebyshev, each given a localized name and
 * description by Display keys that resolve against Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.NoiseParameters
{
    /// <summary>
    /// Numbered 0 to 2 in declaration order, so Euclidean is the default.
    /// </summary>
    public enum CellDistanceMode
    {
        [Display(Name = nameof(Texts.CellDistanceModeEuclideanName), Description = nameof(Texts.CellDistanceModeEuclideanDesc), ResourceType = typeof(Texts))]
        Euclidean,
        [Display(Name = nameof(Texts.CellDistanceModeManhattanName), Description = nameof(Texts.CellDistanceModeManhattanDesc), ResourceType = typeof(Texts))]
        Manhattan,
        [Display(Name = nameof(Texts.CellDistanceModeChebyshevName), Description = nameof(Texts.CellDistanceModeChebyshevDesc), ResourceType = typeof(Texts))]
        Chebyshev,
    }
}
