/*
 * Provides the shared settings and exo serialization for repeating animation effects: an easing
 * type and mode, a centering flag, and an animated Span in seconds. Derived effects call
 * GetExoFilter with their own name and formatted track values. It emits one "アニメーション効果" filter
 * block whose track0 is always Span and whose param line carries the easing and centering
 * settings. GetAnimatables returns only Span, so subclasses concatenate their own animations onto
 * it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    internal abstract class RepeatEffectBase : VideoEffectBase
    {
        private EasingType easingType = EasingType.Linear;
        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatEffectBaseEasingTypeName), Description = nameof(Texts.RepeatEffectBaseEasingTypeDesc), Order = 500, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType { get => easingType; set => Set(ref easingType, value); }
        private EasingMode easingMode = EasingMode.InOut;
        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatEffectBaseEasingModeName), Description = nameof(Texts.RepeatEffectBaseEasingModeDesc), Order = 500, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode { get => easingMode; set => Set(ref easingMode, value); }
        private bool isCentering = true;
        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatEffectBaseIsCenteringName), Description = nameof(Texts.RepeatEffectBaseIsCenteringDesc), Order = 500, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public virtual bool IsCentering { get => isCentering; set => Set(ref isCentering, value); }

        protected string GetExoFilter(int keyFrameIndex, ExoOutputDescription desc, string name, params string[] param)
        {
            var fps = desc.VideoInfo.FPS;
            string paramAll = $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Span.ToExoString(keyFrameIndex, "F2", fps)}\r\n";
            for (int i = 0; i < param.Length; i++)
            {
                paramAll += $"track{i + 1}={param[i]}\r\n";
            }
            paramAll +=
                $"name={name}@YMM4\r\n" +
                $"param=" +
                $"local type=\"{EasingType:G}\";" +
                $"local mode=\"{EasingMode:G}\";" +
                $"local centering={(IsCentering ? 1 : 0)};";

            return paramAll;
        }

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatEffectBaseSpanName), Description = nameof(Texts.RepeatEffectBaseSpanDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", nameof(Texts.SecUnit), 0, 5, ResourceType = typeof(Texts))]
        public Animation Span { get; } = new Animation(1, 0, 100000);
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Span];
    }
}
