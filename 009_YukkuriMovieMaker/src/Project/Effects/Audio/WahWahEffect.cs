/*
 * Defines the settings of the wah-wah audio effect: animated strength, LFO frequency, a minimum
 * and a maximum frequency, and Q, all in one property group. Like the vibrato effect, it
 * implements IWetDryAudioEffect and passes itself to a processor of the same name in the player
 * namespace. It emits no exo filters.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect("WahWahEffectName", ["AudioEffectCategoryName"], ["ワウワウ", "wahwah"], true, IsAviUtlSupported = false, ResourceType = typeof(Resources.Localization.Texts))]
    class WahWahEffect : AudioEffectBase, IWetDryAudioEffect
    {
        /// <summary>
        /// Returns an empty string when the localized name resource is null.
        /// </summary>
        public override string Label => Resources.Localization.Texts.WahWahEffectName ?? "";
        [Display(GroupName = nameof(Resources.Localization.Texts.WahWahEffectName), Name = nameof(Resources.Localization.Texts.WahWahEffectStrengthName), Description = nameof(Resources.Localization.Texts.WahWahEffectStrengthDesc), Order = 100, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100);

        /// <summary>
        /// The LFO rate is shown with two decimals on a 0 to 10 Hz slider.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.WahWahEffectName), Name = nameof(Resources.Localization.Texts.WahWahEffectLfoFrequencyName), Description = nameof(Resources.Localization.Texts.WahWahEffectLfoFrequencyDesc), Order = 100, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F2", "Hz", 0, 10)]
        public Animation LfoFrequency { get; } = new Animation(1, 0, 192000);

        /// <summary>
        /// The two frequency sliders overlap between 0 and 500 Hz, and this class sets no ordering
        /// between MinFrequency and MaxFrequency.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.WahWahEffectName), Name = nameof(Resources.Localization.Texts.WahWahEffectMinFrequencyName), Description = nameof(Resources.Localization.Texts.WahWahEffectMinFrequencyDesc), Order = 100, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F0", "Hz", 0, 500)]
        public Animation MinFrequency { get; } = new Animation(300, 0, 192000);

        [Display(GroupName = nameof(Resources.Localization.Texts.WahWahEffectName), Name = nameof(Resources.Localization.Texts.WahWahEffectMaxFrequencyName), Description = nameof(Resources.Localization.Texts.WahWahEffectMaxFrequencyDesc), Order = 100, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F0", "Hz", 0, 2000)]
        public Animation MaxFrequency { get; } = new Animation(1500, 0, 192000);

        /// <summary>
        /// Q has no unit and is edited on a 0 to 10 slider with two decimals.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.WahWahEffectName), Name = nameof(Resources.Localization.Texts.WahWahEffectQName), Description = nameof(Resources.Localization.Texts.WahWahEffectQDesc), Order = 100, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F2", "", 0, 10)]
        public Animation Q { get; } = new Animation(0.5, 0, 1000 * 100);

        /// <summary>
        /// The processor receives this object and the given duration, and reads the five animations
        /// from it.
        /// </summary>
        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.WahWahEffect(this, duration);
        }

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        /// <summary>
        /// Lists all five animated parameters; a property missing from this list is not returned to
        /// the base class.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables()
            => [Strength, LfoFrequency, MinFrequency, MaxFrequency, Q];
    }
}
