/*
 * Sets which way audio spectrum bars grow, with each option's label and description read from the
 * localized Texts resources. Because the enum is marked with Flags, Both (3) equals Upward (1) |
 * Downward (2), so a HasFlag check for either bit succeeds for Both.
 */
using System;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    [Flags]
    enum AudioSpectrumBarDirection
    {
        [Display(Name = nameof(Texts.AudioSpectrumBarDirectionUpwardName), Description = nameof(Texts.AudioSpectrumBarDirectionUpwardDesc), ResourceType = typeof(Texts))]
        Upward = 1,
        [Display(Name = nameof(Texts.AudioSpectrumBarDirectionDownwardName), Description = nameof(Texts.AudioSpectrumBarDirectionDownwardDesc), ResourceType = typeof(Texts))]
        Downward = 2,
        [Display(Name = nameof(Texts.AudioSpectrumBarDirectionBothName), Description = nameof(Texts.AudioSpectrumBarDirectionBothDesc), ResourceType = typeof(Texts))]
        Both = 3,
    }
}
