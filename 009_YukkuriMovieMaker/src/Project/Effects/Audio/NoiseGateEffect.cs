/*
 * Describes a noise gate as user-editable settings and hands them to the shared compressor
 * processor in NWaves' noise-gate mode. CreateAudioEffect passes this instance and the clip
 * duration to Player.Audio.Effects.CompressorEffect, which reads MinAmplitudeDb and the Ratio,
 * Threshold, MakeupGain, Attack and Release Animations from it. Every setting and default matches
 * LimiterEffect; only the DynamicsMode and the resource texts differ, so keeping the two aligned
 * means editing both.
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
    /// <summary>
    /// 音量がしきい値を超えたときだけ音を鳴らすノイズゲートエフェクト
    /// </summary>
    [AudioEffect("NoiseGateEffectName", ["AudioEffectCategoryName"], ["ノイズゲート", "noise gate"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class NoiseGateEffect : AudioEffectBase, ICompressorEffect
    {
        /// <summary>
        /// Returns an empty string rather than null when the resource text is missing.
        /// </summary>
        public override string Label => Texts.NoiseGateEffectName ?? "";

        /// <summary>
        /// The default of -120 dB sits below the slider's -100 floor yet within the Range of
        /// -100000 to 0. DefaultValue assigns nothing, so the -120 field initializer must change
        /// along with it.
        /// </summary>
        [Display(GroupName = nameof(Texts.NoiseGateEffectName), Name = nameof(Texts.NoiseGateEffectMinAmplitudeDbName), Description = nameof(Texts.NoiseGateEffectMinAmplitudeDbDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F0", "dB", -100, 0)]
        [System.ComponentModel.DefaultValue(-120.0)]
        [Range(-100000.0, 0.0)]
        public double MinAmplitudeDb { get => minAmplitudeDb; set => Set(ref minAmplitudeDb, value); }
        private double minAmplitudeDb = -120;

        /// <summary>
        /// Builds a fresh processor on each call with DynamicsMode.NoiseGate, the sole difference
        /// from the limiter's factory.
        /// </summary>
        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.CompressorEffect(this, duration, NWaves.Operations.DynamicsMode.NoiseGate);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        /// <summary>
        /// MinAmplitudeDb is left out because it is a plain double, not an Animation.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Ratio, Threshold, MakeupGain, Attack, Release];

        /// <summary>
        /// Ratio defaults to 2:1. Its slider covers 0 to 10, narrower than the Animation's 0 to 32.
        /// </summary>
        [Display(GroupName = nameof(Texts.NoiseGateEffectName), Name = nameof(Texts.NoiseGateEffectRatioName), Description = nameof(Texts.NoiseGateEffectRatioDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", ":1", 0, 10)]
        public Animation Ratio { get; } = new Animation(2, 0, 32);

        [Display(GroupName = nameof(Texts.NoiseGateEffectName), Name = nameof(Texts.NoiseGateEffectThresholdName), Description = nameof(Texts.NoiseGateEffectThresholdDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "dB", -60, 0)]
        public Animation Threshold { get; } = new Animation(-12, -60, 0);

        /// <summary>
        /// The MakeupGain slider spans -30 to 30 dB, inside the Animation's -80 to 80.
        /// </summary>
        [Display(GroupName = nameof(Texts.NoiseGateEffectName), Name = nameof(Texts.NoiseGateEffectMakeupGainName), Description = nameof(Texts.NoiseGateEffectMakeupGainDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "dB", -30, 30)]
        public Animation MakeupGain { get; } = new Animation(0, -80, 80);

        [Display(GroupName = nameof(Texts.NoiseGateEffectName), Name = nameof(Texts.NoiseGateEffectAttackName), Description = nameof(Texts.NoiseGateEffectAttackDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "SecUnit", 0.01, 5, ResourceType = typeof(Texts))]
        public Animation Attack { get; } = new Animation(0.03, 0.01, 5);

        /// <summary>
        /// The default of 0.12 sits above the Animation minimum of 0.01.
        /// </summary>
        [Display(GroupName = nameof(Texts.NoiseGateEffectName), Name = nameof(Texts.NoiseGateEffectReleaseName), Description = nameof(Texts.NoiseGateEffectReleaseDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "SecUnit", 0.01, 30, ResourceType = typeof(Texts))]
        public Animation Release { get; } = new Animation(0.12, 0.01, 30);
    }
}
