/*
 * Collects the settings of a flanger audio effect and turns them into the player-side
 * FlangerEffect processor. An Inverted switch shown as a toggle sits beside five animated
 * controls: strength, LFO frequency in Hz, width in milliseconds, and depth and feedback in
 * percent. CreateAudioEffect passes this object and the clip duration. GetAnimatables lists the
 * five animations but not Inverted, which is a plain bool.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.FlangerEffectName), [nameof(Texts.AudioEffectCategoryName)], ["フランジャー","flanger"], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class FlangerEffect : AudioEffectBase, IWetDryAudioEffect
    {
        public override string Label => Texts.FlangerEffectName;

        [Display(GroupName = nameof(Texts.FlangerEffectName), Name = nameof(Texts.FlangerEffectInvertedName), Description = nameof(Texts.FlangerEffectInvertedDesc), Order = 100, ResourceType = typeof(Texts))]
        [DefaultValue(false)]
        [ToggleSlider]
        public bool Inverted { get => inverted; set => Set(ref inverted, value); }

        private bool inverted = false;

        [Display(GroupName = nameof(Texts.FlangerEffectName), Name = nameof(Texts.FlangerEffectStrengthName), Description = nameof(Texts.FlangerEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Strength { get; } = new(100, 0, 100);

        [Display(GroupName = nameof(Texts.FlangerEffectName), Name = nameof(Texts.FlangerEffectLfoFrequencyName), Description = nameof(Texts.FlangerEffectLfoFrequencyDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "Hz", 0, 10)]
        public Animation LfoFrequency { get; } = new(1, 0, 100);

        [Display(GroupName = nameof(Texts.FlangerEffectName), Name = nameof(Texts.FlangerEffectWidthName), Description = nameof(Texts.FlangerEffectWidthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "MilliSecUnit", 0, 50, ResourceType = typeof(Texts))]
        public Animation Width { get; } = new(3, 0, 100000);

        [Display(GroupName = nameof(Texts.FlangerEffectName), Name = nameof(Texts.FlangerEffectDepthName), Description = nameof(Texts.FlangerEffectDepthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Depth { get; } = new(50, 0, 100);

        [Display(GroupName = nameof(Texts.FlangerEffectName), Name = nameof(Texts.FlangerEffectFeedbackName), Description = nameof(Texts.FlangerEffectFeedbackDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Feedback { get; } = new(0, 0, 100);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.FlangerEffect(this, duration);
        }
        /// <summary>
        /// Returns no exo filters, as IsAviUtlSupported = false.
        /// </summary>
        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength, LfoFrequency, Width, Depth, Feedback];
    }
}
