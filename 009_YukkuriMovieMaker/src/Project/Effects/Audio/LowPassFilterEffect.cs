/*
 * Holds the animated cutoff frequency and Q of a low-pass filter. It passes itself and the clip
 * duration to the player-side LowPassFilterEffect, which does the filtering. The label includes
 * the current frequency, and no exo output is written.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    /// <summary>
    /// ローパスフィルター
    /// </summary>
    [AudioEffect("LowPassFilterEffectName", ["AudioFilterCategoryName"], ["ローパスフィルター", "lowpass filter"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class LowPassFilterEffect : AudioEffectBase
    {
        /// <summary>
        /// The frequency is interpolated with no format specifier, so a non-integer value prints in
        /// default double form, for example 60.5Hz.
        /// </summary>
        public override string Label => $"{Texts.LowPassFilterEffectName} {Frequency.GetValue(0, 1, 30)}Hz";

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.LowPassFilterEffect(this, duration);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Frequency, Q];

        /// <summary>
        /// Defaults to 60 Hz. The slider spans 0 to 100 Hz, while the Animation allows up to
        /// 192000.
        /// </summary>
        [Display(GroupName = nameof(Texts.LowPassFilterEffectName), Name = nameof(Texts.LowPassFilterEffectFrequencyName), Description = nameof(Texts.LowPassFilterEffectFrequencyDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "Hz", 0, 100)]
        public Animation Frequency { get; } = new Animation(60, 0, 192000);

        [Display(GroupName = nameof(Texts.LowPassFilterEffectName), Name = nameof(Texts.LowPassFilterEffectQName), Description = nameof(Texts.LowPassFilterEffectQDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", 0, 10)]
        public Animation Q { get; } = new Animation(1, 0, 100000);
    }
}
