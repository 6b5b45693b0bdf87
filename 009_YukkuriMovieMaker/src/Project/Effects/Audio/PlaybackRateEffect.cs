/*
 * Stores a playback speed as one percentage and builds the player's processor from it. The value
 * is a plain double rather than an Animation, so GetAnimatables is empty and the rate is a single
 * number for the clip. Label repeats the rounded percentage, so 150 shows as the name followed by
 * 150%.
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
    [AudioEffect(nameof(Texts.PlaybackRateEffectName), [nameof(Texts.AudioEffectCategoryName)], [ "倍速", "再生速度", "再生レート", "再生倍率", "playback rate", "playback speed" ], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class PlaybackRateEffect : AudioEffectBase
    {
        public override string Label => $"{Texts.PlaybackRateEffectName} {Rate:F0}%";

        double rate = 100;
        [Display(GroupName = nameof(Texts.PlaybackRateEffectName), Name = nameof(Texts.PlaybackRateEffectRateName), Description = nameof(Texts.PlaybackRateEffectRateDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 10, 100)]
        [Range(10, 10000)]
        [System.ComponentModel.DefaultValue(100d)]
        public double Rate
        {
            get => rate;
            set => Set(ref rate, value, nameof(Rate), nameof(Label));
        }

        /// <summary>
        /// Only the factor is passed, converted from percent: 250 becomes 2.5 and the lowest
        /// allowed 10 becomes 0.1. Because it is passed as a double, later edits to Rate do not
        /// reach a processor already built.
        /// </summary>
        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.PlaybackRateEffect(Rate / 100);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription) => [];

        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}
