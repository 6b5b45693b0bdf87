/*
 * Base for video effects with an in part and an out part that can be switched on separately. It
 * holds the shared settings for this: which parts apply, the duration in seconds, and the easing
 * type and mode. It also builds labels from the in/out choice and writes the settings as exo
 * filter text.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    public abstract class InOutEffectBase : VideoEffectBase
    {
        /// <summary>
        /// Fills the label format with empty text and the in/out word.
        /// </summary>
        public override string Label => CreateLabelText("", "");

        /// <summary>
        /// text takes inText whenever IsInEffect is true, even when both toggles are on. inoutText
        /// picks the both, in or out word, or is empty when neither toggle is on.
        /// </summary>
        protected string CreateLabelText(string inText, string outText)
        {
            var text = IsInEffect ? inText : outText;
            var inoutText = IsInEffect && IsOutEffect ? Texts.InOutEffectInOut : IsInEffect ? Texts.InOutEffectIn : IsOutEffect ? Texts.InOutEffectOut : string.Empty;

            return string.Format(Texts.InOutEffectLabel, text, inoutText);
        }

        /// <summary>
        /// Example: in on and out off gives inLabel. Both off gives outLabel, the same as out only.
        /// </summary>
        protected string CreateLabelText(string inoutLabel, string inLabel, string outLabel)
        {
            if (IsInEffect && IsOutEffect) return inoutLabel;
            if (IsInEffect) return inLabel;
            return outLabel;
        }


        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseIsInEffectName), Description = nameof(Texts.InOutEffectBaseIsInEffectDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsInEffect
        {
            get => isInEffect;
            // nameof(Label) is passed to Set because Label depends on this toggle.
            set => Set(ref isInEffect, value, nameof(Label));
        }
        bool isInEffect = true;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseIsOutEffectName), Description = nameof(Texts.InOutEffectBaseIsOutEffectDesc), Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsOutEffect
        {
            get => isOutEffect;
            set => Set(ref isOutEffect, value, nameof(Label));
        }
        bool isOutEffect = true;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseEffectTimeSecondsName), Description = nameof(Texts.InOutEffectBaseEffectTimeSecondsDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 0.5d, ResourceType = typeof(Texts))]
        [Range(0, 100000)]
        [System.ComponentModel.DefaultValue(0.3)]
        public double EffectTimeSeconds
        {
            get => effectTimeSeconds;
            set => Set(ref effectTimeSeconds, value);
        }
        /// <summary>
        /// Keep this in step with DefaultValue(0.3) above.
        /// </summary>
        double effectTimeSeconds = 0.3;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseEasingTypeName), Description = nameof(Texts.InOutEffectBaseEasingTypeDesc), Order = 400, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType
        {
            get => easingType; set => Set(ref easingType, value);
        }
        EasingType easingType = EasingType.Expo;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseEasingModeName), Description = nameof(Texts.InOutEffectBaseEasingModeDesc), Order = 500, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode
        {
            get => easingMode; set => Set(ref easingMode, value);
        }
        EasingMode easingMode = EasingMode.Out;

        /// <summary>
        /// None of these settings are animated values, so the list is empty.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];

        protected string GetExoFilter(string name, params string[] param)
        {
            // InvariantCulture with F2 writes 0.30 even under a locale that uses a decimal comma.
            string filter =
                "_name=アニメーション効果\r\n" +
                "_disable=" + (IsEnabled ? 0 : 1) + "\r\n" +
                "track0=" + EffectTimeSeconds.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + "\r\n"
                ;
            // Example: param ["5", "10"] adds track1=5 and track2=10, each ending in CRLF.
            for (int i = 0; i < param.Length; i++)
            {
                filter += $"track{i + 1}={param[i]}" + "\r\n";
            }
            // The final param line has no trailing CRLF.
            filter +=
                $"name={name}@YMM4" + "\r\n" +
                "param=" +
                $"local type=\"{EasingType:G}\";" +
                $"local mode=\"{EasingMode:G}\";" +
                $"local toujou={(IsInEffect ? 1 : 0)};" +
                $"local taijou={(IsOutEffect ? 1 : 0)};"
                ;
            return filter;
        }
    }
}
