/*
 * Defines the user-facing settings of the vibrato audio effect: animated strength, LFO frequency
 * and a width in milliseconds, all in one property group. It implements IWetDryAudioEffect.
 * CreateAudioEffect hands this object to the processor class of the same name in the player
 * namespace, which does the audio work. It produces no AviUtl exo output.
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
    [AudioEffect("VibratoEffectName", ["AudioEffectCategoryName"], ["ビブラート", "vibrato"], true, IsAviUtlSupported = false, ResourceType = typeof(Resources.Localization.Texts))]
    class VibratoEffect : AudioEffectBase, IWetDryAudioEffect
    {
        /// <summary>
        /// Falls back to an empty string when the localized name resource is null.
        /// </summary>
        public override string Label => Resources.Localization.Texts.VibratoEffectName ?? "";
        [Display(GroupName = nameof(Resources.Localization.Texts.VibratoEffectName), Name = nameof(Resources.Localization.Texts.VibratoEffectStrengthName), Description = nameof(Resources.Localization.Texts.VibratoEffectStrengthDesc), Order = 100, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100);

        [Display(GroupName = nameof(Resources.Localization.Texts.VibratoEffectName), Name = nameof(Resources.Localization.Texts.VibratoEffectLfoFrequencyName), Description = nameof(Resources.Localization.Texts.VibratoEffectLfoFrequencyDesc), Order = 100, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "Hz", 0, 10)]
        public Animation LfoFrequency { get; } = new Animation(1, 0, 100);

        /// <summary>
        /// Width is edited in milliseconds on a slider that spans 0 to 50, shown without decimals.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.VibratoEffectName), Name = nameof(Resources.Localization.Texts.VibratoEffectWidthName), Description = nameof(Resources.Localization.Texts.VibratoEffectWidthDesc), Order = 100, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F0", "MilliSecUnit", 0, 50, ResourceType = typeof(Resources.Localization.Texts))]
        public Animation Width { get; } = new Animation(10, 0, 100 * 1000);

        /// <summary>
        /// Passes this settings object itself, a reference rather than a copy, so the processor
        /// reads the live animations over the given duration.
        /// </summary>
        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.VibratoEffect(this, duration);
        }

        /// <summary>
        /// Returns an empty sequence, which matches IsAviUtlSupported = false on the attribute.
        /// </summary>
        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        /// <summary>
        /// Every animated parameter must appear in this list; a new Animation property left out is
        /// not returned to the base class.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables()
            => [Strength, LfoFrequency, Width];
    }
}
