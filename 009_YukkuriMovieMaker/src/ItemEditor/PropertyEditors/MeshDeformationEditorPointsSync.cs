/*
 * Lists the three ways the other selected mesh points can follow a dragged point, each with a
 * localized display name and description.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// How the other selected points follow when one point of the mesh is dragged.
    /// </summary>
    public enum MeshDeformationEditorPointsSync
    {
        /// <summary>
        /// Name and Description hold resource key names; ResourceType makes them resolve through
        /// Texts.
        /// </summary>
        [Display(Name = nameof(Texts.MeshDeformationEditorPointsSyncNoneName), Description = nameof(Texts.MeshDeformationEditorPointsSyncNoneDesc), ResourceType = typeof(Texts))]
        None,
        [Display(Name = nameof(Texts.MeshDeformationEditorPointsSyncDistanceName), Description = nameof(Texts.MeshDeformationEditorPointsSyncDistanceDesc), ResourceType = typeof(Texts))]
        Distance,
        [Display(Name = nameof(Texts.MeshDeformationEditorPointsSyncParallelName), Description = nameof(Texts.MeshDeformationEditorPointsSyncParallelDesc), ResourceType = typeof(Texts))]
        Parallel,
    }
}
