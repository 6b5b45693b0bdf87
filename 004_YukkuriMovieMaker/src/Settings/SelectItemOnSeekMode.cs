/*
 * Sets whether seeking also selects items: Default, Enabled or Disabled. Each choice has a
 * localized name and description from Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default is 0, so an unset value follows the default setting.
    /// </summary>
    public enum SelectItemOnSeekMode
    {
        [Display(Name = nameof(Texts.SelectItemOnSeekModeDefaultName), Description = nameof(Texts.SelectItemOnSeekModeDefaultDesc), ResourceType = typeof(Texts))]
        Default,
        [Display(Name = nameof(Texts.SelectItemOnSeekModeEnabledName), Description = nameof(Texts.SelectItemOnSeekModeEnabledDesc), ResourceType = typeof(Texts))]
        Enabled,
        [Display(Name = nameof(Texts.SelectItemOnSeekModeDisabledName), Description = nameof(Texts.SelectItemOnSeekModeDisabledDesc), ResourceType = typeof(Texts))]
        Disabled,
    }
}
