/*
 * Sets what a click on a layer label does: follow the default, open a popup, or toggle the layer's
 * visibility. Each choice is labelled from Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default is 0, so an unset value follows the default behavior.
    /// </summary>
    public enum LayerLabelClickMode
    {
        [Display(Name = nameof(Texts.LayerLabelClickModeDefaultName), Description = nameof(Texts.LayerLabelClickModeDefaultDesc), ResourceType = typeof(Texts))]
        Default,
        [Display(Name = nameof(Texts.LayerLabelClickModeOpenPopupName), Description = nameof(Texts.LayerLabelClickModeOpenPopupDesc), ResourceType = typeof(Texts))]
        OpenPopup,
        [Display(Name = nameof(Texts.LayerLabelClickModeToggleVisibilityName), Description = nameof(Texts.LayerLabelClickModeToggleVisibilityDesc), ResourceType = typeof(Texts))]
        ToggleVisibility,
    }
}
