/*
 * Neighbor affect modes. Default, None and Stretch have localized Display text, while Direct,
 * Chain, FrontOnly and Both are marked AutoGenerateField = false.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum NeighborAffectMode
    {
        /// <summary>
        /// Description reuses the Name resource key, so the description text is the same as the
        /// name.
        /// </summary>
        [Display(Name = nameof(Texts.NeighborAffectModeDefaultName), Description = nameof(Texts.NeighborAffectModeDefaultName), ResourceType = typeof(Texts))]
        Default,
        [Display(Name = nameof(Texts.NeighborAffectModeNoneName), Description = nameof(Texts.NeighborAffectModeNoneName), ResourceType = typeof(Texts))]
        None,
        [Display(Name = nameof(Texts.NeighborAffectModeStretchName), Description = nameof(Texts.NeighborAffectModeStretchName), ResourceType = typeof(Texts))]
        Stretch,
        /// <summary>
        /// The hidden members keep the values 3 to 6 and can still be set in code.
        /// </summary>
        [Display(AutoGenerateField = false)]
        Direct,
        [Display(AutoGenerateField = false)]
        Chain,
        [Display(AutoGenerateField = false)]
        FrontOnly,
        [Display(AutoGenerateField = false)]
        Both,
    }
}
