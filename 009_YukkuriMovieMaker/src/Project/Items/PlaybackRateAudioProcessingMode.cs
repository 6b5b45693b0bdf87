/*
 * Two audio modes for playback rate with explicit values, Resampling 0 and Sola 1, named from
 * Texts and listed in that Order; only Sola carries YMM4Only.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public enum PlaybackRateAudioProcessingMode
    {
        [Display(Name = nameof(Texts.AudioPlayerPlaybackRateModeResampling), Order = 0, ResourceType = typeof(Texts))]
        Resampling = 0,
        [Display(Name = nameof(Texts.PlaybackRateAudioProcessingModeSolaName), Order = 1, ResourceType = typeof(Texts))]
        [YMM4Only]
        Sola = 1,
    }
}
