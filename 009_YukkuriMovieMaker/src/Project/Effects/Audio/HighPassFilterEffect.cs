/*
 * Defines a high-pass filter audio effect with animated cutoff frequency and Q, filed under the
 * audio filter category rather than the effect category. Unlike the delay-style effects, it does
 * not implement IWetDryAudioEffect. Its processor is Player.Audio.Effects.HighPassFilterEffect,
 * created from this object and the clip duration.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.HighPassFilterEffectName), [nameof(Texts.AudioFilterCategoryName)], ["ハイパスフィルター","highpass filter"], true,ResourceType = typeof(Texts), IsAviUtlSupported = false)]
	internal class HighPassFilterEffect : AudioEffectBase
	{
		/// <summary>
		/// The label is rebuilt on every read, so it follows Frequency. It consists of the name, a
		/// space, the value from Frequency.GetValue(0, 1, 30), then Hz.
		/// </summary>
		public override string Label => $@"{Texts.HighPassFilterEffectName} {Frequency.GetValue(0, 1, 30)}Hz";

        [Display(GroupName = nameof(Texts.HighPassFilterEffectName), Name = nameof(Texts.HighPassFilterEffectFrequencyName), Description = nameof(Texts.HighPassFilterEffectFrequencyDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "Hz", 0, 100)]
        public Animation Frequency { get; } = new(1000, 0, 192000);

        [Display(GroupName = nameof(Texts.HighPassFilterEffectName), Name = nameof(Texts.HighPassFilterEffectQName), Description = nameof(Texts.HighPassFilterEffectQDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", 0, 10)]
        public Animation Q { get; } = new(1, 0, 100000);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.HighPassFilterEffect(this, duration);
        }
        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Frequency, Q];
    }
}
