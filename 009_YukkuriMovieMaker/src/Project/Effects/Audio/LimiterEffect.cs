/*
 * Describes a limiter audio effect as user-editable settings and hands them to a shared compressor
 * processor running in limiter mode. CreateAudioEffect passes the instance itself and the clip
 * duration to Player.Audio.Effects.CompressorEffect, which reads MinAmplitudeDb and the five
 * Animation properties from this object. Every setting and default here matches NoiseGateEffect;
 * only the NWaves DynamicsMode and the resource texts differ. No AviUtl exo output is produced.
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
    /// 上限を超えたらコンプレッサーをかける強力コンプレッサー
    /// </summary>
    [AudioEffect("LimiterEffectName", ["AudioEffectCategoryName"], ["リミッター", "limiter"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class LimiterEffect : AudioEffectBase, ICompressorEffect
    {
        /// <summary>
        /// Falls back to an empty string when the resource lookup yields null, so the label is
        /// never null.
        /// </summary>
        public override string Label => Texts.LimiterEffectName ?? "";

        /// <summary>
        /// The default of -120 dB lies below the slider's -100 end but inside the Range of -100000
        /// to 0. DefaultValue is metadata only, so the field initializer below is what actually
        /// sets -120, and the two must be kept in step.
        /// </summary>
        [Display(GroupName = nameof(Texts.LimiterEffectName), Name = nameof(Texts.LimiterEffectMinAmplitudeDbName), Description = nameof(Texts.LimiterEffectMinAmplitudeDbDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F0", "dB", -100, 0)]
        [System.ComponentModel.DefaultValue(-120.0)]
        [Range(-100000.0, 0.0)]
        public double MinAmplitudeDb { get => minAmplitudeDb; set => Set(ref minAmplitudeDb, value); }
        private double minAmplitudeDb = -120;

        /// <summary>
        /// A new processor is built on each call, and the DynamicsMode argument is the one thing
        /// separating this effect from the noise gate.
        /// </summary>
        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.CompressorEffect(this, duration, NWaves.Operations.DynamicsMode.Limiter);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // Returns an empty list because the attribute marks the effect as not
            // AviUtl-supported, so no exo filter section is written.
            return [];
        }

        /// <summary>
        /// Lists only the Animation properties; MinAmplitudeDb is a plain value changed through
        /// Set.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Ratio, Threshold, MakeupGain, Attack, Release];

        /// <summary>
        /// Ratio defaults to 2:1. The slider covers 0 to 10, while the Animation is built with
        /// bounds 0 and 32.
        /// </summary>
        [Display(GroupName = nameof(Texts.LimiterEffectName), Name = nameof(Texts.LimiterEffectRatioName), Description = nameof(Texts.LimiterEffectRatioDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", ":1", 0, 10)]
        public Animation Ratio { get; } = new Animation(2, 0, 32);

        [Display(GroupName = nameof(Texts.LimiterEffectName), Name = nameof(Texts.LimiterEffectThresholdName), Description = nameof(Texts.LimiterEffectThresholdDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "dB", -60, 0)]
        public Animation Threshold { get; } = new Animation(-12, -60, 0);

        [Display(GroupName = nameof(Texts.LimiterEffectName), Name = nameof(Texts.LimiterEffectMakeupGainName), Description = nameof(Texts.LimiterEffectMakeupGainDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "dB", -30, 30)]
        public Animation MakeupGain { get; } = new Animation(0, -80, 80);

        [Display(GroupName = nameof(Texts.LimiterEffectName), Name = nameof(Texts.LimiterEffectAttackName), Description = nameof(Texts.LimiterEffectAttackDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "SecUnit", 0.01, 5, ResourceType = typeof(Texts))]
        public Animation Attack { get; } = new Animation(0.03, 0.01, 5);

        /// <summary>
        /// Release in seconds, with a lower bound of 0.01 so it never reaches zero.
        /// </summary>
        [Display(GroupName = nameof(Texts.LimiterEffectName), Name = nameof(Texts.LimiterEffectReleaseName), Description = nameof(Texts.LimiterEffectReleaseDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "SecUnit", 0.01, 30, ResourceType = typeof(Texts))]
        public Animation Release { get; } = new Animation(0.12, 0.01, 30);
    }
}
