/*
 * Declares the settings for a delay audio effect: three animated parameters, shown as sliders
 * through the Display and AnimationSlider attributes. The parameters are strength, delay time in
 * milliseconds and feedback percentage. CreateAudioEffect hands this object and the clip duration
 * to the player-side DelayEffect processor, and GetAnimatables exposes the same three parameters.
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
    [AudioEffect(nameof(Texts.DelayEffectName), [nameof(Texts.AudioEffectCategoryName)], ["遅延","ディレイ","delay"], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class DelayEffect : AudioEffectBase, IWetDryAudioEffect
    {
        public override string Label => Texts.DelayEffectName;

        [Display(GroupName = nameof(Texts.DelayEffectName), Name = nameof(Texts.DelayEffectStrengthName), Description = nameof(Texts.DelayEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Strength { get; } = new(100, 0, 100);

        [Display(GroupName = nameof(Texts.DelayEffectName), Name = nameof(Texts.DelayEffectDelayName), Description = nameof(Texts.DelayEffectDelayDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "MilliSecUnit", 0, 50, ResourceType = typeof(Texts))]
        public Animation Delay { get; } = new(20, 0, 100000);

        [Display(GroupName = nameof(Texts.DelayEffectName), Name = nameof(Texts.DelayEffectFeedbackName), Description = nameof(Texts.DelayEffectFeedbackDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Feedback { get; } = new(50, 0, 100);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.DelayEffect(this, duration);
        }
        /// <summary>
        /// Returns an empty sequence, which matches IsAviUtlSupported = false, so no exo filter
        /// text is produced for this effect.
        /// </summary>
        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength,Delay,Feedback];
    }
}
