/*
 * Three cellular output choices, F1, F2 and Difference, each labelled and described from Texts by
 * the keys in its Display attribute.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.NoiseParameters
{
    /// <summary>
    /// Numbered 0 to 2, so F1 is the default.
    /// </summary>
    public enum CellularOutputMode
    {
        [Display(Name = nameof(Texts.CellularOutputModeF1Name), Description = nameof(Texts.CellularOutputModeF1Desc), ResourceType = typeof(Texts))]
        F1,
        [Display(Name = nameof(Texts.CellularOutputModeF2Name), Description = nameof(Texts.CellularOutputModeF2Desc), ResourceType = typeof(Texts))]
        F2,
        [Display(Name = nameof(Texts.CellularOutputModeDifferenceName), Description = nameof(Texts.CellularOutputModeDifferenceDesc), ResourceType = typeof(Texts))]
        Difference,
    }
}
