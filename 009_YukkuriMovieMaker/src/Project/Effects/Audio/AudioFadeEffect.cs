/*
 * Holds the settings of a volume fade at a clip's start, end or both: a toggle per side, one
 * shared duration in seconds, an easing type and mode, and a volume value. CreateAudioEffect
 * passes this object and the clip duration to the player's FadeEffect, and CreateExoAudioFilters
 * writes the toggles and duration as an exo volume-fade block. Label depends on the two toggles,
 * so their setters also notify Label. The class has no Animation properties, so GetAnimatables
 * returns an empty array.
 */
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
    [AudioEffect(nameof(Texts.InOutFadeEffectName), [nameof(Texts.AudioEffectCategoryName)], ["フェードイン", "フェードアウト", "Fade in", "Fade out"], true, ResourceType = typeof(Texts))]
    internal class AudioFadeEffect : AudioEffectBase
    {
        public override string Label
        {
            // Both sides on and both sides off each give the combined fade name; only fade-in on
            // gives the fade-in label, and only fade-out on gives the fade-out label.
            get
            {
                if (IsInEffect && IsOutEffect)
                {
                    return Texts.InOutFadeEffectName;
                }
                else if (!IsInEffect && !IsOutEffect)
                {
                    return Texts.InOutFadeEffectName;
                }
                else if (IsInEffect)
                {
                    return Texts.FadeInEffectLabel;
                }
                else
                {
                    return Texts.FadeOutEffectLabel;
                }
            }
        }

        /// <summary>
        /// Defaults are both sides on, 0.3 s, and linear easing in InOut mode; the 0.3 agrees with
        /// the DefaultValue on EffectTimeSeconds.
        /// </summary>
        private bool isInEffect = true;
        private bool isOutEffect = true;
        private double effectTimeSeconds = 0.3;
        private EasingType easingType = EasingType.Linear;
        private EasingMode easingMode = EasingMode.InOut;

        /// <summary>
        /// The slider shows 0 to 100 %, while Range accepts up to 10000; the field starts at 0,
        /// matching DefaultValue. Volume is not part of Label or of the exo output.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutFadeEffectName), Name = nameof(Texts.AudioItemVolumeName), Description = nameof(Texts.AudioItemVolumeDesc), ResourceType = typeof(Texts), Order = 90)]
        [TextBoxSlider("F1", "%", 0, 100)]
        [Range(0d, 10000d)]
        [DefaultValue(0d)]
        /// <summary>
        /// 音量
        /// </summary>
        public double Volume
        {
            get => volume;
            set => Set(ref volume, value);
        }
        private double volume;

        [Display(GroupName = nameof(Texts.InOutFadeEffectName), Name = nameof(Texts.InOutEffectBaseIsInEffectName), Description = nameof(Texts.InOutEffectBaseIsInEffectDesc), ResourceType = typeof(Texts), Order = 100)]
        [ToggleSlider]
        /// <summary>
        /// フェードインエフェクトの有無
        /// </summary>
        public bool IsInEffect
        {
            get => isInEffect;
            set => Set(ref isInEffect, value, nameof(IsInEffect), nameof(Label));
        }
        [Display(GroupName = nameof(Texts.InOutFadeEffectName), Name = nameof(Texts.InOutEffectBaseIsOutEffectName), Description = nameof(Texts.InOutEffectBaseIsOutEffectDesc), ResourceType = typeof(Texts), Order = 200)]
        [ToggleSlider]
        /// <summary>
        /// フェードアウトエフェクトの有無
        /// </summary>
        public bool IsOutEffect
        {
            get => isOutEffect;
            set => Set(ref isOutEffect, value, nameof(IsOutEffect), nameof(Label));
        }
        /// <summary>
        /// One duration serves both sides; the slider covers 0 to 0.5 s while Range accepts up to
        /// 100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutFadeEffectName), Name = nameof(Texts.InOutEffectBaseEffectTimeSecondsName), Description = nameof(Texts.InOutEffectBaseEffectTimeSecondsDesc), ResourceType = typeof(Texts), Order = 300)]
        [TextBoxSlider("F2", "SecUnit", 0, 0.5, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0.3)]
        /// <summary>
        /// エフェクトの掛かる時間（秒）
        /// </summary>
        public double EffectTimeSeconds
        {
            get => effectTimeSeconds;
            set => Set(ref effectTimeSeconds, value);
        }
        [Display(GroupName = nameof(Texts.InOutFadeEffectName), Name = nameof(Texts.InOutEffectBaseEasingTypeName), Description = nameof(Texts.InOutEffectBaseEasingTypeDesc), ResourceType = typeof(Texts), Order = 400)]
        [EnumComboBox]
        /// <summary>
        /// 緩急
        /// </summary>
        public EasingType EasingType
        {
            get => easingType;
            set => Set(ref easingType, value);
        }
        [Display(GroupName = nameof(Texts.InOutFadeEffectName), Name = nameof(Texts.InOutEffectBaseEasingModeName), Description = nameof(Texts.InOutEffectBaseEasingModeDesc), ResourceType = typeof(Texts), Order = 500)]
        [EnumComboBox]
        /// <summary>
        /// 緩急方式
        /// </summary>
        public EasingMode EasingMode
        {
            get => easingMode;
            set => Set(ref easingMode, value);
        }

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.FadeEffect(this, duration);
        }

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // Because this is an iterator, the block is built only when the result is enumerated,
            // reading the settings at that moment. A side that is switched off writes 0: with only
            // fade-in on and 0.3 s, the lines read イン=0.30 and アウト=0.00. _disable is 0 while the
            // effect is enabled and 1 otherwise.
            yield return
                $"_name=音量フェード\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"イン={(IsInEffect ? EffectTimeSeconds : 0):F2}\r\n" +
                $"アウト={(IsOutEffect ? EffectTimeSeconds : 0):F2}";
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => Array.Empty<IAnimatable>();
    }
}
