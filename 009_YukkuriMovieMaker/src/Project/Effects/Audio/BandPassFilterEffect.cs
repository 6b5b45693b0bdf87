/*
 * Holds the settings of a band-pass filter, an animated frequency and Q, and passes them with the
 * clip duration to the player-side BandPassFilterEffect; no exo filter is produced.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.BandPassFilterEffectName), [nameof(Texts.AudioFilterCategoryName)], ["バンドパスフィルター", "bandpass filter"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class BandPassFilterEffect : AudioEffectBase
    {
        /// <summary>
        /// Frequency is sampled with (0, 1, 30) and printed with default formatting, so 1000 gives
        /// "1000Hz" and 1234.5 gives "1234.5Hz", unlike the one-decimal form in the acoustic wave
        /// label.
        /// </summary>
        public override string Label => $"{Texts.BandPassFilterEffectName} {Frequency.GetValue(0, 1, 30)}Hz";

        [Display(GroupName = nameof(Texts.BandPassFilterEffectName), Name = nameof(Texts.BandPassFilterEffectFrequencyName), Description = nameof(Texts.BandPassFilterEffectFrequencyDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F0", "Hz", 0, 100)]
        /// <summary>
        /// 周波数
        /// </summary>
        public Animation Frequency { get; } = new Animation(1000, 0, 192000);

        /// <summary>
        /// Q defaults to 1 with a 0 to 10 slider.
        /// </summary>
        [Display(GroupName = nameof(Texts.BandPassFilterEffectName), Name = nameof(Texts.BandPassFilterEffectQName), Description = nameof(Texts.BandPassFilterEffectQDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F2", "", 0, 10)]
        /// <summary>
        /// Q値
        /// </summary>
        public Animation Q { get; } = new Animation(1, 0, 1E+05);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.BandPassFilterEffect(this, duration);
        }

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            //Exoに該当エフェクトがないため空の配列を返す
            return [];
        }

        /// <summary>
        /// Both settings are animated, so both are listed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Frequency, Q];

    }
}
