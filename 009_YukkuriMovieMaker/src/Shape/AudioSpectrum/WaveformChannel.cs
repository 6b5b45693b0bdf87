/*
 * Selects which stereo channel a waveform display draws from: both, left only, or right only.
 * Names are localized through Texts, and Both is 0, the default.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    enum WaveformChannel
    {
        [Display(Name = nameof(Texts.WaveformChannelBothName), ResourceType = typeof(Texts))]
        Both,
        [Display(Name = nameof(Texts.WaveformChannelLeftName), ResourceType = typeof(Texts))]
        Left,
        [Display(Name = nameof(Texts.WaveformChannelRightName), ResourceType = typeof(Texts))]
        Right,
    }
}
