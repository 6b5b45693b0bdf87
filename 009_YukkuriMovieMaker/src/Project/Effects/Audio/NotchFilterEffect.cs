/*
 * Holds the animated center frequency and Q of a notch filter and passes the instance and the clip
 * duration to the player-side NotchFilterEffect. Its parameters and defaults match the low-pass
 * filter's, except that the frequency starts at 1000 Hz. No exo output is written.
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
    /// ノッチフィルター
    /// </summary>
    [AudioEffect("NotchFilterEffectName", ["AudioFilterCategoryName"], ["ノッチフィルター", "notch filter"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class NotchFilterEffect : AudioEffectBase
    {
        /// <summary>
        /// The frequency appears in default double form, for example 1000Hz for the default.
        /// </summary>
        public override string Label => $"{Texts.NotchFilterEffectName} {Frequency.GetValue(0, 1, 30)}Hz";

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.NotchFilterEffect(this, duration);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Frequency, Q];

        [Display(GroupName = nameof(Texts.NotchFilterEffectName), Name = nameof(Texts.NotchFilterEffectFrequencyName), Description = nameof(Texts.NotchFilterEffectFrequencyDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "Hz", 0, 100)]
        public Animation Frequency { get; } = new Animation(1000, 0, 192000);

        /// <summary>
        /// Q defaults to 1. The slider spans 0 to 10, while the Animation is built with bounds 0
        /// and 100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.NotchFilterEffectName), Name = nameof(Texts.NotchFilterEffectQName), Description = nameof(Texts.NotchFilterEffectQDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", 0, 10)]
        public Animation Q { get; } = new Animation(1, 0, 100000);
    }
}
