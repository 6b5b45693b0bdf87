/*
 * Proxy choice: use the system setting, or enable or disable a proxy. Each choice has a localized
 * Display name and description.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// System is 0, the value an unset field holds.
    /// </summary>
    public enum ProxyMode
    {
        [Display(Name = nameof(Texts.ProxyModeSystemName), Description = nameof(Texts.ProxyModeSystemDesc), ResourceType = typeof(Texts))]
        System,
        [Display(Name = nameof(Texts.ProxyModeEnableName), Description = nameof(Texts.ProxyModeEnableDesc), ResourceType = typeof(Texts))]
        Enable,
        [Display(Name = nameof(Texts.ProxyModeDisableName), Description = nameof(Texts.ProxyModeDisableDesc), ResourceType = typeof(Texts))]
        Disable,
    }
}
