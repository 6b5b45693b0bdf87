/*
 * Chooses whether audio spectrum bars are laid out along a line or around a circle. Linear is 0,
 * so it is the default value.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    enum AudioSpectrumLayout
    {
        [Display(Name = nameof(Texts.AudioSpectrumLayoutLinearName), Description = nameof(Texts.AudioSpectrumLayoutLinearDesc), ResourceType = typeof(Texts))]
        Linear,
        [Display(Name = nameof(Texts.AudioSpectrumLayoutCircularName), Description = nameof(Texts.AudioSpectrumLayoutCircularDesc), ResourceType = typeof(Texts))]
        Circular,
    }
}
