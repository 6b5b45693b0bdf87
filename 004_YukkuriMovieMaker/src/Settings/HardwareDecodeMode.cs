/*
 * Default, Enabled or Disabled choice for hardware decoding. Each label and description is read
 * from Texts by resource key.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default is 0, the value an unset field holds.
    /// </summary>
    public enum HardwareDecodeMode
    {
        [Display(Name = nameof(Texts.HardwareDecodeModeDefaultName), Description = nameof(Texts.HardwareDecodeModeDefaultDesc), ResourceType = typeof(Texts))]
        Default,
        [Display(Name = nameof(Texts.HardwareDecodeModeEnabledName), Description = nameof(Texts.HardwareDecodeModeEnabledDesc), ResourceType = typeof(Texts))]
        Enabled,
        [Display(Name = nameof(Texts.HardwareDecodeModeDisabledName), Description = nameof(Texts.HardwareDecodeModeDisabledDesc), ResourceType = typeof(Texts))]
        Disabled,
    }
}
