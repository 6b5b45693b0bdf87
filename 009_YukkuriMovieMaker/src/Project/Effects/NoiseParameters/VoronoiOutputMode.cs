/*
 * Two Voronoi output choices, CellValue and Edge, with Display names and descriptions from Texts;
 * CellValue is 0, the default.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.NoiseParameters
{
    public enum VoronoiOutputMode
    {
        [Display(Name = nameof(Texts.VoronoiOutputModeCellValueName), Description = nameof(Texts.VoronoiOutputModeCellValueDesc), ResourceType = typeof(Texts))]
        CellValue,
        [Display(Name = nameof(Texts.VoronoiOutputModeEdgeName), Description = nameof(Texts.VoronoiOutputModeEdgeDesc), ResourceType = typeof(Texts))]
        Edge,
    }
}
