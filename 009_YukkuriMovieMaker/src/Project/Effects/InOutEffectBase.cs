/*
 * Shared base for enter/exit transitions. It holds the in/out toggles, the duration and the
 * easing, builds labels from the toggles, and writes the common exo filter block. Subclasses
 * override Label with one of the two CreateLabelText overloads. They call GetExoFilter with their
 * filter name and their own values, which become the numbered tracks after track0.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using static YukkuriMovieMaker.Commons.PropertyPickup;

namespace YukkuriMovieMaker.Project.Effects
{
    internal abstract class InOutEffectBase : VideoEffectBase
    {
        private bool isInEffect = true;
        private bool isOutEffect = true;
        /// <summary>
        /// 0.3 seconds by default, matching the DefaultValue on EffectTimeSeconds.
        /// </summary>
        private double effectTimeSeconds = 0.3;
        private EasingType easingType = EasingType.Cubic;
        private EasingMode easingMode = EasingMode.EaseOut;

        /// <summary>
        /// Both texts are empty here, so a subclass that doesn't override Label shows only the
        /// in/out marker.
        /// </summary>
        public override string Label => CreateLabelText("", "");

        /// <summary>
        /// The in text is chosen whenever IsInEffect is set, even if out is also on, and it is
        /// paired with a marker for the active ends. For example, in off and out on gives outText
        /// with the out marker; both off gives outText with an empty marker.
        /// </summary>
        protected string CreateLabelText(string inText, string outText)
        {
            var effectString = IsInEffect ? inText : outText;
            var borderString = IsInEffect && IsOutEffect ? Texts.InOutEffectInOut
                : IsInEffect ? Texts.InOutEffectIn
                : IsOutEffect ? Texts.InOutEffectOut
                : string.Empty;

            return string.Format(Texts.InOutEffectLabel, effectString, borderString);
        }

        /// <summary>
        /// Returns inoutLabel when both toggles are on. It returns outLabel whenever in is off,
        /// including when both are off. inLabel is returned only for in on with out off.
        /// </summary>
        protected string CreateLabelText(string inoutLabel, string inLabel, string outLabel)
        {
            if (IsInEffect != false && IsOutEffect != false)
            {
                return inoutLabel;
            }

            if (IsInEffect == false)
            {
                return outLabel;
            }

            return inLabel;
        }


        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseIsInEffectName), Description = nameof(Texts.InOutEffectBaseIsInEffectDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsInEffect
        {
            get => isInEffect;
            set => Set(ref isInEffect, value, nameof(IsInEffect), nameof(Label));
        }

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseIsOutEffectName), Description = nameof(Texts.InOutEffectBaseIsOutEffectDesc), Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsOutEffect
        {
            get => isOutEffect;
            set => Set(ref isOutEffect, value, nameof(IsOutEffect), nameof(Label));
        }

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseEffectTimeSecondsName), Description = nameof(Texts.InOutEffectBaseEffectTimeSecondsDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 0.5, ResourceType = typeof(Texts))]
        [Range(0, 100000)]
        [DefaultValue(0.3)]
        public double EffectTimeSeconds
        {
            get => effectTimeSeconds;
            set => Set(ref effectTimeSeconds, value);
        }

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseEasingTypeName), Description = nameof(Texts.InOutEffectBaseEasingTypeDesc), Order = 400, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType
        {
            get => easingType;
            set => Set(ref easingType, value);
        }

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseEasingModeName), Description = nameof(Texts.InOutEffectBaseEasingModeDesc), Order = 500, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode
        {
            get => easingMode;
            set => Set(ref easingMode, value);
        }

        /// <summary>
        /// No animated values of its own; subclasses that have animations override this.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];

        protected string GetExoFilter(string name, params string[] param)
        {
            var value =
                $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={EffectTimeSeconds:F2}

                """;
            // Each raw-string piece ends with an empty line, so every line ends with a newline
            // before the next piece is appended.
            for (int i = 0; i < param.Length; ++i)
            {
                value +=
                    $"""
                    track{i + 1}={param[i]}

                    """;
            }
            // The easing enums are written by name through :G, and the toggles as 1 or 0; this
            // last piece has no trailing newline.
            value +=
                $"""
                name={name}@YMM4
                param=local type="{EasingType:G}";local mode="{EasingMode:G}";local toujou={(IsInEffect ? 1 : 0)};local taijou={(IsOutEffect ? 1 : 0)};
                """;
            return value;
        }
    }
}
