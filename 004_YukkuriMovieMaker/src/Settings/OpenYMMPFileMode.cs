/*
 * Sets where a YMMP file opens: by default, in a new window, or in the current window. Only a Name
 * resource is given, with no description.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default is 0.
    /// </summary>
    public enum OpenYMMPFileMode
    {
        [Display(Name = nameof(Texts.OpenYMMPFileModeDefaultName), ResourceType = typeof(Texts))]
        Default,
        [Display(Name = nameof(Texts.OpenYMMPFileModeOpenNewWindowName), ResourceType = typeof(Texts))]
        OpenNewWindow,
        [Display(Name = nameof(Texts.OpenYMMPFileModeOpenCurrentWindowName), ResourceType = typeof(Texts))]
        OpenCurrentWindow,
    }
}
