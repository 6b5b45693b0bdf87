/*
 * Describes a noise generator effect whose noise kind, stereo flag, amplitude and strength are
 * read by the player-side NoiseEffect, which is created with this instance and the clip duration.
 * NoiseType and IsStereo are plain properties raised through Set. Amplitude and Strength are
 * Animations returned by GetAnimatables. No exo output is written.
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
    [AudioEffect("AudioNoiseEffectName", ["AudioEffectCategoryName"], ["ホワイトノイズ", "White noise"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class NoiseEffect : AudioEffectBase
    {
        /// <summary>
        /// Strength is formatted with F1, so the default of 100 shows as 100.0%.
        /// </summary>
        public override string Label => $"{Texts.AudioNoiseEffectName} {Strength.GetValue(0, 1, 30):F1}%";

        [Display(GroupName = nameof(Texts.AudioNoiseEffectName), Name = nameof(Texts.AudioNoiseTypeName), Description = nameof(Texts.AudioNoiseTypeDesc), Order = 105, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public NoiseType NoiseType { get => noiseType; set => Set(ref noiseType, value); }
        /// <summary>
        /// With no initializer, this starts at the enum's zero value.
        /// </summary>
        private NoiseType noiseType;

        [Display(GroupName = nameof(Texts.AudioNoiseEffectName), Name = nameof(Texts.AudioNoiseIsStereoName), Description = nameof(Texts.AudioNoiseIsStereoDesc), Order = 105, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsStereo { get => isStereo; set => Set(ref isStereo, value); }
        private bool isStereo = true;

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.NoiseEffect(this, duration);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength, Amplitude];

        /// <summary>
        /// Amplitude defaults to 50%. Its slider stops at 100, but the Animation is built with an
        /// upper bound of 10000, unlike Strength, which is capped at 100.
        /// </summary>
        [Display(GroupName = nameof(Texts.AudioNoiseEffectName), Name = nameof(Texts.AudioNoiseAmplitudeName), Description = nameof(Texts.AudioNoiseAmplitudeDesc), Order = 105, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Amplitude { get; } = new Animation(50, 0, 10000);

        [Display(GroupName = nameof(Texts.AudioNoiseEffectName), Name = nameof(Texts.AudioNoiseStrengthName), Description = nameof(Texts.AudioNoiseStrengthDesc), Order = 105, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100);
    }
}
