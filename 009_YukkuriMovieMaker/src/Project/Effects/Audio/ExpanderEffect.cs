/*
 * Configures an expander and reuses the compressor's processor for it. CreateAudioEffect builds
 * Player.Audio.Effects.CompressorEffect with the NWaves DynamicsMode.Expander, and implementing
 * ICompressorEffect lets this object be passed where the compressor's settings are expected.
 * Ratio, threshold, makeup gain, attack and release are animated. The minimum amplitude in dB is a
 * plain double, so it cannot vary over time and is absent from GetAnimatables.
 */
using System.ComponentModel;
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
    [AudioEffect(nameof(Texts.ExpanderEffectName), [nameof(Texts.AudioEffectCategoryName)], ["エクスパンダー","expander"], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class ExpanderEffect : AudioEffectBase,ICompressorEffect
    {
        public override string Label => Texts.ExpanderEffectName;

        [Display(GroupName = nameof(Texts.ExpanderEffectName), Name = nameof(Texts.ExpanderEffectRatioName), Description = nameof(Texts.ExpanderEffectRatioDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", ":1", 0, 10)]
        public Animation Ratio { get; } = new(2, 0, 32);

        [Display(GroupName = nameof(Texts.ExpanderEffectName), Name = nameof(Texts.ExpanderEffectThresholdName), Description = nameof(Texts.ExpanderEffectThresholdDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "dB", -60, 0)]
        public Animation Threshold { get; } = new(-12, -60, 0);

        /// <summary>
        /// Backing field for MinAmplitudeDb, initialized to −120 to match its DefaultValue. Range
        /// permits −100000 to 0 dB, while the slider shows −100 to 0.
        /// </summary>
        private double minAmplitudeDb = -120;
        [Display(GroupName = nameof(Texts.ExpanderEffectName), Name = nameof(Texts.ExpanderEffectMinAmplitudeDbName), Description = nameof(Texts.ExpanderEffectMinAmplitudeDbDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F0", "dB", -100, 0)]
        [DefaultValue(-120d)]
        [Range(-100000, 0)]
        public double MinAmplitudeDb { get => minAmplitudeDb; set => Set(ref minAmplitudeDb, value); }

        [Display(GroupName = nameof(Texts.ExpanderEffectName), Name = nameof(Texts.ExpanderEffectMakeupGainName), Description = nameof(Texts.ExpanderEffectMakeupGainDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "dB", -30, 30)]
        public Animation MakeupGain { get; } = new(0, -80, 80);

        /// <summary>
        /// Attack time in seconds, 0.03 by default. Both the slider and the value are kept between
        /// 0.01 and 5.
        /// </summary>
        [Display(GroupName = nameof(Texts.ExpanderEffectName), Name = nameof(Texts.ExpanderEffectAttackName), Description = nameof(Texts.ExpanderEffectAttackDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "SecUnit", 0.01, 5, ResourceType = typeof(Texts))]
        public Animation Attack { get; } = new(0.03, 0.01, 5);

        /// <summary>
        /// The default is 0.12 s, and release is at least 0.01 s, which keeps it from reaching
        /// zero.
        /// </summary>
        [Display(GroupName = nameof(Texts.ExpanderEffectName), Name = nameof(Texts.ExpanderEffectReleaseName), Description = nameof(Texts.ExpanderEffectReleaseDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "SecUnit", 0.01, 30, ResourceType = typeof(Texts))]
        public Animation Release { get; } = new(0.12, 0.01, 30);


        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            // Only the mode argument separates this from building a compressor. The processor also
            // receives this object and the clip duration.
            return new Player.Audio.Effects.CompressorEffect(this, duration, NWaves.Operations.DynamicsMode.Expander);
        }
        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Ratio,Threshold, MakeupGain, Attack, Release];
    }
}
