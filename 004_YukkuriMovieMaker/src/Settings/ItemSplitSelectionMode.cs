/*
 * Sets which side of a split item is selected: none, left only, right only, center, or both.
 * Temporal and the alias members are marked AutoGenerateField = false, so they are left out of
 * generated fields.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum ItemSplitSelectionMode
    {
        [Display(Name = nameof(Texts.ItemSplitSelectionModeNoneName), Description = nameof(Texts.ItemSplitSelectionModeNoneDesc), ResourceType = typeof(Texts))]
        None,
        [Display(Name = nameof(Texts.ItemSplitSelectionModeLeftOnlyName), Description = nameof(Texts.ItemSplitSelectionModeLeftOnlyDesc), ResourceType = typeof(Texts))]
        LeftOnly,
        [Display(Name = nameof(Texts.ItemSplitSelectionModeRightOnlyName), Description = nameof(Texts.ItemSplitSelectionModeRightOnlyDesc), ResourceType = typeof(Texts))]
        RightOnly,
        [Display(Name = nameof(Texts.ItemSplitSelectionModeCenterName), Description = nameof(Texts.ItemSplitSelectionModeCenterDesc), ResourceType = typeof(Texts))]
        Center,
        [Display(Name = nameof(Texts.ItemSplitSelectionModeBothName), Description = nameof(Texts.ItemSplitSelectionModeBothDesc), ResourceType = typeof(Texts))]
        Both,
        /// <summary>
        /// Temporal takes the next implicit value, 5, after Both (4).
        /// </summary>
        [Display(AutoGenerateField = false)]
        Temporal,
        /// <summary>
        /// NoSelection, Left, Right and SplittedItems equal None, LeftOnly, RightOnly and Both, so
        /// they compare equal to those members. ToString on such a value may return either name.
        /// </summary>
        [Display(AutoGenerateField = false)]
        NoSelection = None,
        [Display(AutoGenerateField = false)]
        Left = LeftOnly,
        [Display(AutoGenerateField = false)]
        Right = RightOnly,
        [Display(AutoGenerateField = false)]
        SplittedItems = Both,
    }
}
