/*
 * Describes an echo audio effect with the same three animated controls as the delay effect
 * (strength, delay and feedback), but with a 100 ms default delay. Its processor is
 * EchoNWavesEffect rather than a class named after the effect, and it is built from this object
 * and the clip duration.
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
    [AudioEffect(nameof(Texts.EchoEffectName), [nameof(Texts.AudioEffectCategoryName)], ["エコー","echo"], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class EchoEffect : AudioEffectBase, IWetDryAudioEffect
    {
        public override string Label => Texts.EchoEffectName;

        [Display(GroupName = nameof(Texts.EchoEffectName), Name = nameof(Texts.EchoEffectStrengthName), Description = nameof(Texts.EchoEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Strength { get; } = new(100, 0, 100);

        [Display(GroupName = nameof(Texts.EchoEffectName), Name = nameof(Texts.EchoEffectDelayName), Description = nameof(Texts.EchoEffectDelayDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "MilliSecUnit", 0, 50, ResourceType = typeof(Texts))]
        public Animation Delay { get; } = new(100, 0, 100000);

        [Display(GroupName = nameof(Texts.EchoEffectName), Name = nameof(Texts.EchoEffectFeedbackName), Description = nameof(Texts.EchoEffectFeedbackDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Feedback { get; } = new(50, 0, 100);


        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new EchoNWavesEffect(this,duration);
        }
        /// <summary>
        /// No exo filters are emitted, consistent with IsAviUtlSupported = false.
        /// </summary>
        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        /// <summary>
        /// Strength, Delay and Feedback make up every animated value of this effect.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength,Delay, Feedback];
    }
}
