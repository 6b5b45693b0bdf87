/*
 * Defines a jump transition that keeps its own in and out switches instead of deriving from
 * InOutEffectBase. Its settings cover timing, jump height, stretch, period, landing distortion,
 * interval and an X/Y offset. Label is computed from the two in/out flags, so their setters report
 * Label as changed too. Exo export spreads the settings over three filter blocks written in a
 * fixed sequence, and CreateVideoEffect gives this instance to the player-side processor of the
 * same name.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("InOutJumpEffectName", ["YMM4Key_EffectCategoryTransitionName"], ["jump", "ジャンプ"], true, true, ResourceType = typeof(Texts))]
    class InOutJumpEffect : VideoEffectBase
    {
        /// <summary>
        /// Both flags on gives the in-and-out text. IsInEffect off gives the out text, even when
        /// IsOutEffect is also off. The remaining case, in on and out off, gives the in text.
        /// </summary>
        public override string Label
        {
            get
            {
                if (IsInEffect && IsOutEffect)
                {
                    return Texts.InOutJumpEffectLabel;
                }
                else if (!IsInEffect)
                {
                    return Texts.OutJumpEffectLabel;
                }
                else
                {
                    return Texts.InJumpEffectLabel;
                }
            }
        }

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutJumpEffectIsInEffectName), Description = nameof(Texts.InOutJumpEffectIsInEffectDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsInEffect
        {
            get => isInEffect;
            // Set is also given nameof(Label), because Label is computed from this flag and has no
            // setter of its own to announce a change.
            set => Set(ref isInEffect, value, nameof(IsInEffect), nameof(Label));
        }
        bool isInEffect = true;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutJumpEffectIsInReverseName), Description = nameof(Texts.InOutJumpEffectIsInReverseDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsInReverse
        {
            get => isInReverse;
            set => Set(ref isInReverse, value);
        }
        bool isInReverse = false;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutJumpEffectIsOutEffectName), Description = nameof(Texts.InOutJumpEffectIsOutEffectDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsOutEffect
        {
            get => isOutEffect;
            // As with IsInEffect, Label is named too because its text depends on this flag.
            set => Set(ref isOutEffect, value, nameof(IsOutEffect), nameof(Label));
        }
        bool isOutEffect = true;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutJumpEffectIsOutReverseName), Description = nameof(Texts.InOutJumpEffectIsOutReverseDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsOutReverse
        {
            get => isOutReverse;
            set => Set(ref isOutReverse, value);
        }
        /// <summary>
        /// Unlike isInReverse, this starts true, and the exo export writes it as revout=1.
        /// </summary>
        bool isOutReverse = true;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutJumpEffectEffectTimeSecondsName), Description = nameof(Texts.InOutJumpEffectEffectTimeSecondsDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 0.5, ResourceType = typeof(Texts))]
        [Range(0, 100000)]
        [DefaultValue(3.0)]
        public double EffectTimeSeconds
        {
            get => effectTimeSeconds;
            set => Set(ref effectTimeSeconds, value);
        }
        double effectTimeSeconds = 3;

        [Display(GroupName = nameof(Texts.JumpGroupName), Name = nameof(Texts.InOutJumpEffectJumpHeightName), Description = nameof(Texts.InOutJumpEffectJumpHeightDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", 0, 500)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double JumpHeight
        {
            get => jumpHeight;
            set => Set(ref jumpHeight, value);
        }
        double jumpHeight = 100;

        [Display(GroupName = nameof(Texts.JumpGroupName), Name = nameof(Texts.InOutJumpEffectStretchName), Description = nameof(Texts.InOutJumpEffectStretchDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 30)]
        [Range(0, 100000)]
        [DefaultValue(10.0)]
        public double Stretch
        {
            get => stretch;
            set => Set(ref stretch, value);
        }
        double stretch = 10;

        [Display(GroupName = nameof(Texts.JumpGroupName), Name = nameof(Texts.InOutJumpEffectPeriodName), Description = nameof(Texts.InOutJumpEffectPeriodDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 1, ResourceType = typeof(Texts))]
        [Range(0, 100000)]
        [DefaultValue(0.5)]
        public double Period
        {
            get => period;
            set => Set(ref period, value);
        }
        double period = 0.5;

        [Display(GroupName = nameof(Texts.LandingGroupName), Name = nameof(Texts.InOutJumpEffectDistortionName), Description = nameof(Texts.InOutJumpEffectDistortionDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 30)]
        [Range(0, 100)]
        [DefaultValue(25.0)]
        public double Distortion
        {
            get => distortion;
            set => Set(ref distortion, value);
        }
        double distortion = 25;

        [Display(GroupName = nameof(Texts.LandingGroupName), Name = nameof(Texts.InOutJumpEffectIntervalName), Description = nameof(Texts.InOutJumpEffectIntervalDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 1, ResourceType = typeof(Texts))]
        [Range(0, 100000)]
        [DefaultValue(0.3)]
        public double Interval
        {
            get => interval;
            set => Set(ref interval, value);
        }
        double interval = 0.3;

        [Display(GroupName = nameof(Texts.MoveGroupName), Name = nameof(Texts.InOutJumpEffectXName), Description = nameof(Texts.InOutJumpEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", -500, 500)]
        [Range(-100000, 100000)]
        [DefaultValue(1000.0)]
        public double X
        {
            get => x;
            set => Set(ref x, value);
        }
        double x = 1000;

        [Display(GroupName = nameof(Texts.MoveGroupName), Name = nameof(Texts.InOutJumpEffectYName), Description = nameof(Texts.InOutJumpEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", -500, 500)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        public double Y
        {
            get => y;
            set => Set(ref y, value);
        }
        double y = 0;

        /// <summary>
        /// Every setting here is a plain double or bool rather than an animatable value, so there
        /// is nothing to list.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];

        /// <summary>
        /// Three blocks are yielded in sequence, and each is disabled (_disable=1) when IsEnabled
        /// is false. The first carries height, stretch and period. The second carries distortion,
        /// interval, X and Y. The third carries the effect time plus the four flags inside param.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // With defaults this block reads track0=100.0, track1=10.0 and track2=0.50, since
            // periods and times use two decimals and sizes use one.
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={JumpHeight:F1}\r\n" +
                $"track1={Stretch:F1}\r\n" +
                $"track2={Period:F2}\r\n" +
                $"name=跳ねる（設定1）@YMM4\r\n" +
                $"param=\r\n";
            // Defaults give track0=25.0, track1=0.30, track2=1000.0 and track3=0.0.
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Distortion:F1}\r\n" +
                $"track1={Interval:F2}\r\n" +
                $"track2={X:F1}\r\n" +
                $"track3={Y:F1}\r\n" +
                $"name=跳ねる（設定2）@YMM4\r\n" +
                $"param=\r\n";
            // Each flag becomes 1 or 0 in a semicolon-separated param string. Defaults yield
            // track0=3.00 and "local inEffect=1;local revin=0;local outEffect=1;local revout=1;".
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={EffectTimeSeconds:F2}\r\n" +
                $"name=跳ねながら登場退場@YMM4\r\n" +
                $"param=" +
                    $"local inEffect={(IsInEffect ? 1 : 0)};" +
                    $"local revin={(IsInReverse ? 1 : 0)};" +
                    $"local outEffect={(IsOutEffect ? 1 : 0)};" +
                    $"local revout={(IsOutReverse ? 1 : 0)};" +
                    $"\r\n";
        }

        /// <summary>
        /// The processor is built from this instance, so it sees the same settings the exo export
        /// uses.
        /// </summary>
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InOutJumpEffect(devices, this);
        }
    }
}
