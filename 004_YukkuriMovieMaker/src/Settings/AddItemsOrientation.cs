/*
 * Orientation choices for adding items: Default, Vertical or Horizontal, with localized Display
 * texts from Texts. The values are implicit, 0 to 2, so Default is also the zero value that any
 * uninitialized field holds.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum AddItemsOrientation
    {
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddItemsOrientationDefaultName), Description = nameof(Texts.AddItemsOrientationDefaultDesc))]
        Default,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddItemsOrientationVerticalName), Description = nameof(Texts.AddItemsOrientationVerticalDesc))]
        Vertical,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddItemsOrientationHorizontalName), Description = nameof(Texts.AddItemsOrientationHorizontalDesc))]
        Horizontal
    }
}
