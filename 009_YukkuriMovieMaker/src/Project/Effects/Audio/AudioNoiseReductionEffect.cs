/*
 * Declares an audio effect with two animated settings: attenuation in decibels and sensitivity in
 * percent. CreateAudioEffect builds a separate processor from this instance and the clip duration.
 * Export to the exo format yields no filter lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect("AudioNoiseReductionEffectName", ["AudioEffectCategoryName"], ["ノイズ除去", "noise reduction", "denoise"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    public class AudioNoiseReductionEffect : AudioEffectBase
    {
        /// <summary>
        /// Falls back to an empty string when the localized name is null, so the label is never
        /// null.
        /// </summary>
        public override string Label => Texts.AudioNoiseReductionEffectName ?? "";

        [Display(GroupName = nameof(Texts.AudioNoiseReductionEffectName), Name = nameof(Texts.AudioNoiseReductionEffectAttenuationName), Description = nameof(Texts.AudioNoiseReductionEffectAttenuationDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F1", "dB", -40, 0)]
        public Animation Attenuation { get; } = new Animation(-15, -40, 0, 0);

        [Display(GroupName = nameof(Texts.AudioNoiseReductionEffectName), Name = nameof(Texts.AudioNoiseReductionEffectSensitivityName), Description = nameof(Texts.AudioNoiseReductionEffectSensitivityDesc), ResourceType = typeof(Texts), Order = 101)]
        [AnimationSlider("F0", "%", 100, 300)]
        public Animation Sensitivity { get; } = new Animation(100, 100, 300, 0);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            // The processor receives this instance and the duration, so it reads the current
            // animated values itself.
            return new Player.Audio.Effects.AudioNoiseReductionEffect(this, duration);
        }
        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // An empty sequence means this effect contributes nothing to exo output.
            return [];
        }
        /// <summary>
        /// Only these two animations are reported to the base class.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Attenuation, Sensitivity];
    }
}
