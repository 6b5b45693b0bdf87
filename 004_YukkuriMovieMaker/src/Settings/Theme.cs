/*
 * UI color theme choices: follow Windows, Light, Dark or Black. Each choice has a localized name
 * and description from Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Windows is 0, so an unset value follows the Windows theme.
    /// </summary>
    public enum Theme
    {
        [Display(Name = nameof(Texts.ThemeWindowsName), Description = nameof(Texts.ThemeWindowsDesc), ResourceType = typeof(Texts))]
        Windows,
        [Display(Name = nameof(Texts.ThemeLightName), Description = nameof(Texts.ThemeLightDesc), ResourceType = typeof(Texts))]
        Light,
        [Display(Name = nameof(Texts.ThemeDarkName), Description = nameof(Texts.ThemeDarkDesc), ResourceType = typeof(Texts))]
        Dark,
        [Display(Name = nameof(Texts.ThemeBlackName), Description = nameof(Texts.ThemeBlackDesc), ResourceType = typeof(Texts))]
        Black,
    }
}
