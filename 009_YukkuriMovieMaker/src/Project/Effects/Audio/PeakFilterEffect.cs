/*
 * Defines a peak filter through animated frequency, Q and gain and passes the instance and the
 * clip duration to the player-side PeakFilterEffect. Its parameters and defaults are the same as
 * LowShelfFilterEffect's, and no exo output is written.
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
    /// ピークフィルター
    /// </summary>
    [AudioEffect("PeakFilterEffectName", ["AudioFilterCategoryName"], ["ピークフィルター", "peak filter"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class PeakFilterEffect : AudioEffectBase
    {
        /// <summary>
        /// The default frequency shows as 1000Hz, and other values print in default double form.
        /// </summary>
        public override string Label => $"{Texts.PeakFilterEffectName} {Frequency.GetValue(0, 1, 30)}Hz";

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.PeakFilterEffect(this, duration);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        /// <summary>
        /// Lists all three Animations in declaration order: Frequency, Q, then Gain.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Frequency, Q, Gain];

        [Display(GroupName = nameof(Texts.PeakFilterEffectName), Name = nameof(Texts.PeakFilterEffectFrequencyName), Description = nameof(Texts.PeakFilterEffectFrequencyDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "Hz", 0, 100)]
        public Animation Frequency { get; } = new Animation(1000, 0, 192000);

        /// <summary>
        /// Q defaults to 1, and its slider is limited to 0 to 10.
        /// </summary>
        [Display(GroupName = nameof(Texts.PeakFilterEffectName), Name = nameof(Texts.PeakFilterEffectQName), Description = nameof(Texts.PeakFilterEffectQDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", 0, 10)]
        public Animation Q { get; } = new Animation(1, 0, 100000);

        /// <summary>
        /// Gain, in dB, defaults to 1. Its slider runs from 0 to 10, and the Animation bounds are 0
        /// and 100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.PeakFilterEffectName), Name = nameof(Texts.PeakFilterEffectGainName), Description = nameof(Texts.PeakFilterEffectGainDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "dB", 0, 10)]
        public Animation Gain { get; } = new Animation(1, 0, 100000);
    }
}
