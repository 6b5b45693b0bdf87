/*
 * Lists five loudness correction settings, numbered 0 to 4, each carrying a Display attribute
 * whose Name and Description name one Texts resource. Because ResourceType is set,
 * DisplayAttribute resolves those strings as Texts properties.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.VideoFileWriter
{
    public enum LoudnessFixMode
    {
        [Display(Name = $"{nameof(Texts.LoudnessFixModeDisabled)}", Description = $"{nameof(Texts.LoudnessFixModeDisabled)}", ResourceType = typeof(Resources.Localization.Texts))]
        Disabled = 0,
        [Display(Name = $"{nameof(Texts.LoudnessFixModeDownOnly)}", Description = $"{nameof(Texts.LoudnessFixModeDownOnly)}", ResourceType = typeof(Resources.Localization.Texts))]
        DownOnly = 1,
        [Display(Name = $"{nameof(Texts.LoudnessFixModeBoth)}", Description = $"{nameof(Texts.LoudnessFixModeBoth)}", ResourceType = typeof(Resources.Localization.Texts))]
        Both = 2,
        /// <summary>
        /// Here nameof refers to the enum member itself, which still yields the bare string
        /// DownMaximumVolume. The lookup therefore goes to a Texts property of that name, as with
        /// the members above.
        /// </summary>
        [Display(Name = $"{nameof(DownMaximumVolume)}", Description = $"{nameof(DownMaximumVolume)}", ResourceType = typeof(Resources.Localization.Texts))]
        DownMaximumVolume = 3,
        [Display(Name = $"{nameof(UpDownMaximumVolume)}", Description = $"{nameof(UpDownMaximumVolume)}", ResourceType = typeof(Resources.Localization.Texts))]
        UpDownMaximumVolume = 4,
    }
}
