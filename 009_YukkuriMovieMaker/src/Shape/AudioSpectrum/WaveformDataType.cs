/*
 * Picks whether audio data is drawn as a spectrum or as a waveform. Values start at 1, so
 * default(WaveformDataType) matches no member.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    enum WaveformDataType
    {
        [Display(Name = nameof(Texts.WaveformDataTypeSpectrumName), ResourceType = typeof(Texts))]
        Spectrum = 1,
        [Display(Name = nameof(Texts.WaveformDataTypeWaveformName), ResourceType = typeof(Texts))]
        Waveform = 2,
    }
}
