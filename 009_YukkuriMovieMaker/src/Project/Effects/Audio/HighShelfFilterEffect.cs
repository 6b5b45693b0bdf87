/*
 * Defines a high-shelf filter audio effect with animated frequency, Q and gain. This object and
 * the clip duration are passed to Player.Audio.Effects.HighShelfFilterEffect. Like the high-pass
 * filter, it sits in the audio filter category, has no wet/dry interface and shows its current
 * frequency in its label.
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
    [AudioEffect(nameof(Texts.HighShelfFilterEffectName), [nameof(Texts.AudioFilterCategoryName)], ["ハイシェルフフィルター", "high shelf filter"],true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
	internal class HighShelfFilterEffect : AudioEffectBase
	{
		/// <summary>
		/// Read afresh each time, combining the name with Frequency.GetValue(0, 1, 30) and Hz, so
		/// the label changes as the frequency is edited.
		/// </summary>
		public override string Label => $@"{Texts.HighShelfFilterEffectName} {Frequency.GetValue(0, 1, 30)}Hz";

        [Display(GroupName = nameof(Texts.HighShelfFilterEffectName), Name = nameof(Texts.HighShelfFilterEffectFrequencyName), Description = nameof(Texts.HighShelfFilterEffectFrequencyDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "Hz", 0, 100)]
        public Animation Frequency { get; } = new(1000, 0, 192000);

        [Display(GroupName = nameof(Texts.HighShelfFilterEffectName), Name = nameof(Texts.HighShelfFilterEffectQName), Description = nameof(Texts.HighShelfFilterEffectQDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", 0, 10)]
        public Animation Q { get; } = new(1, 0, 100000);

        [Display(GroupName = nameof(Texts.HighShelfFilterEffectName), Name = nameof(Texts.HighShelfFilterEffectGainName), Description = nameof(Texts.HighShelfFilterEffectGainDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "dB", 0, 10)]
        public Animation Gain { get; } = new(1, 0, 100000);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.HighShelfFilterEffect(this, duration);
        }
        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Frequency,Q,Gain];
    }
}
