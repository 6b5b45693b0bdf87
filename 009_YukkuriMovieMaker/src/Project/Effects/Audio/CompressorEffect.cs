/*
 * Holds the settings of a dynamics compressor: ratio, threshold, makeup gain, attack and release
 * as Animation values, plus a fixed minimum amplitude in decibels. It implements
 * ICompressorEffect. In CreateAudioEffect it passes this object, the clip duration and
 * DynamicsMode.Compressor from NWaves.Operations to the player-side CompressorEffect. The label is
 * fixed, and no exo filter is produced.
 */
using NWaves.Operations;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.CompressorEffectName), [nameof(Texts.AudioEffectCategoryName)], ["コンプレッサー", "compressor"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class CompressorEffect : AudioEffectBase, ICompressorEffect
    {
        /// <summary>
        /// The ?? "" fallback keeps Label non-null if the resource string is missing.
        /// </summary>
        public override string Label => Texts.CompressorEffectName ?? "";

        /// <summary>
        /// The ":1" suffix makes the default ratio of 2 read as 2.0:1 on the slider.
        /// </summary>
        [Display(GroupName = nameof(Texts.CompressorEffectName), Name = nameof(Texts.CompressorEffectRatioName), Description = nameof(Texts.CompressorEffectRatioDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F1", ":1", 0, 10)]
        /// <summary>
        /// 圧縮比
        /// </summary>
        public Animation Ratio { get; } = new Animation(2, 0, 32);

        /// <summary>
        /// Threshold defaults to -12 dB on a -60 to 0 dB slider.
        /// </summary>
        [Display(GroupName = nameof(Texts.CompressorEffectName), Name = nameof(Texts.CompressorEffectThresholdName), Description = nameof(Texts.CompressorEffectThresholdDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F0", "dB", -60, 0)]
        /// <summary>
        /// 閾値
        /// </summary>
        public Animation Threshold { get; } = new Animation(-12, -60, 0);

        /// <summary>
        /// The slider spans -30 to 30 dB, a narrower span than the -80 and 80 given to the
        /// Animation; the default is 0 dB.
        /// </summary>
        [Display(GroupName = nameof(Texts.CompressorEffectName), Name = nameof(Texts.CompressorEffectMakeupGainName), Description = nameof(Texts.CompressorEffectMakeupGainDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F0", "dB", -30, 30)]
        /// <summary>
        /// メイクアップゲイン
        /// </summary>
        public Animation MakeupGain { get; } = new Animation(0, -80, 80);

        /// <summary>
        /// アタック時間
        /// </summary>
        [Display(GroupName = nameof(Texts.CompressorEffectName), Name = nameof(Texts.CompressorEffectAttackName), Description = nameof(Texts.CompressorEffectAttackDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F2", "SecUnit", 0.01, 5, ResourceType = typeof(Texts))]
        public Animation Attack { get; } = new(0.03, 0.01, 5);

        /// <summary>
        /// 開放時間
        /// </summary>
        [Display(GroupName = nameof(Texts.CompressorEffectName), Name = nameof(Texts.CompressorEffectReleaseName), Description = nameof(Texts.CompressorEffectReleaseDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F2", "SecUnit", 0.01, 30.00, ResourceType = typeof(Texts))]
        public Animation Release { get; } = new(0.12, 0.01, 30);

        /// <summary>
        /// DefaultValue and the field both use -120 dB. That is below the slider's lower end of
        /// -100 but inside Range, which runs from -100000 to 0.
        /// </summary>
        [Display(GroupName = nameof(Texts.CompressorEffectName), Name = nameof(Texts.CompressorEffectMinAmplitudeDbName), Description = nameof(Texts.CompressorEffectMinAmplitudeDbDesc), ResourceType = typeof(Texts), Order = 100)]
        [TextBoxSlider("F0", "dB", -100, 0)]
        [DefaultValue(-120d)]
        [Range(-1E+05, 0)]
        /// <summary>
        /// 最小振幅(dB)
        /// </summary>
        public double MinAmplitudeDb
        {
            get => minAmplitudeDb;
            set => Set(ref minAmplitudeDb, value);
        }
        private double minAmplitudeDb = -120;

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            // Unlike the other effects here, the processor also receives a mode constant alongside
            // this object and the duration.
            return new Player.Audio.Effects.CompressorEffect(this, duration, DynamicsMode.Compressor);
        }

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            //Exoに該当エフェクトがないため空の配列を返す
            return [];
        }

        /// <summary>
        /// Lists the five Animation properties; MinAmplitudeDb is a plain double and is not
        /// included.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Ratio, Threshold, MakeupGain, Attack, Release];
    }
}
