/*
 * Describes a shatter transition with its own in/out toggles, not those of InOutEffectBase, plus
 * shard size, timing and motion settings and an X/Y/Z origin that can be keyframed. The same
 * settings feed two outputs. CreateExoVideoFilters writes them as one exo filter block, with the
 * three origin animations as tracks and the rest packed into a param line. CreateVideoEffect hands
 * this object to the player-side renderer. Only X, Y and Z are reported as animatables; every
 * other value is a plain number.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;

using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("InOutCrashEffectName", ["YMM4Key_EffectCategoryTransitionName"], ["砕け散る"], true, true,
        ResourceType = typeof(Texts))]

    internal class InOutCrashEffect : VideoEffectBase
    {
        /// <summary>
        /// Both toggles start on, so a new instance both enters and leaves by shattering.
        /// </summary>
        private bool isInEffect = true;
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutCrashEffectIsInEffectName), Description = nameof(Texts.InOutCrashEffectIsInEffectDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsInEffect
        {
            get => isInEffect;
            // Label is named in the Set call as well, because the label text is computed from this
            // flag and from IsOutEffect.
            set => Set(ref isInEffect, value, nameof(IsInEffect), nameof(Label));
        }

        private bool isOutEffect = true;
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutCrashEffectIsOutEffectName), Description = nameof(Texts.InOutCrashEffectIsOutEffectDesc), Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsOutEffect
        {
            get => isOutEffect;
            set => Set(ref isOutEffect, value, nameof(IsOutEffect), nameof(Label));
        }

        /// <summary>
        /// Duration in seconds, default 3, written to track0 with two decimals. The slider covers 0
        /// to 4, but Range allows values up to 100000.
        /// </summary>
        private double effectTimeSeconds = 3;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutCrashEffectEffectTimeSecondsName), Description = nameof(Texts.InOutCrashEffectEffectTimeSecondsDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 4, ResourceType = typeof(Texts))]
        [Range(0, 100000)]
        [DefaultValue(3.0)]
        public double EffectTimeSeconds
        {
            get => effectTimeSeconds;
            set => Set(ref effectTimeSeconds, value);
        }

        /// <summary>
        /// A percentage where 100 is the default. The exo output divides it by 100, so 150 is
        /// written as step=1.5.
        /// </summary>
        private double playbackRate = 100;
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutCrashEffectPlaybackRateName), Description = nameof(Texts.InOutCrashEffectPlaybackRateDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double PlaybackRate
        {
            get => playbackRate;
            set => Set(ref playbackRate, value);
        }
        /// <summary>
        /// Shard size in pixels, written to the exo param line as size with one decimal.
        /// </summary>
        private double size = 50;
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutCrashEffectSizeName), Description = nameof(Texts.InOutCrashEffectSizeDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", 0, 100)]
        [Range(0, 100000)]
        [DefaultValue(50.0)]
        public double Size
        {
            get => size;
            set => Set(ref size, value);
        }
        /// <summary>
        /// The slider shows only -500 to 500 px, while the Animation is built with the wider bounds
        /// -100000 and 100000; Y and Z follow the same pattern.
        /// </summary>
        [Display(GroupName = nameof(Texts.CrashFromGroupName), Name = nameof(Texts.InOutCrashEffectXName), Description = nameof(Texts.InOutCrashEffectXDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.CrashFromGroupName), Name = nameof(Texts.InOutCrashEffectYName), Description = nameof(Texts.InOutCrashEffectYDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.CrashFromGroupName), Name = nameof(Texts.InOutCrashEffectZName), Description = nameof(Texts.InOutCrashEffectZDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Z { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// FlySpeed, FallSpeed, Delay, Impact, RandomRotate and RandomVector are percentages that
        /// default to 100 with a 0–200 slider. In this class each is used only as a one-decimal
        /// local in the exo param line, as speed, grav, delay, impact, spin and diff.
        /// </summary>
        private double flySpeed = 100;

        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.InOutCrashEffectFlySpeedName), Description = nameof(Texts.InOutCrashEffectFlySpeedDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double FlySpeed
        {
            get => flySpeed;
            set => Set(ref flySpeed, value);
        }
        private double fallSpeed = 100;
        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.InOutCrashEffectFallSpeedName), Description = nameof(Texts.InOutCrashEffectFallSpeedDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double FallSpeed
        {
            get => fallSpeed;
            set => Set(ref fallSpeed, value);
        }
        private double delay = 100;
        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.InOutCrashEffectDelayName), Description = nameof(Texts.InOutCrashEffectDelayDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double Delay
        {
            get => delay;
            set => Set(ref delay, value);
        }
        private double impact = 100;
        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.InOutCrashEffectImpactName), Description = nameof(Texts.InOutCrashEffectImpactDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double Impact
        {
            get => impact;
            set => Set(ref impact, value);
        }
        private double randomRotate = 100;
        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.InOutCrashEffectRandomRotateName), Description = nameof(Texts.InOutCrashEffectRandomRotateDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double RandomRotate
        {
            get => randomRotate;
            set => Set(ref randomRotate, value);
        }
        private double randomVector = 100;
        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.InOutCrashEffectRandomVectorName), Description = nameof(Texts.InOutCrashEffectRandomVectorDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double RandomVector
        {
            get => randomVector;
            set => Set(ref randomVector, value);
        }
        /// <summary>
        /// Picks the combined, in-only or out-only marker from the two toggles. When both are off
        /// the format gets an empty string, so the label carries no in/out marker.
        /// </summary>
        public override string Label => string.Format(Texts.InOutCrashEffectLabel,
            IsInEffect && IsOutEffect ? Texts.InOutEffectInOut
            : IsInEffect ? Texts.InOutEffectIn
            : IsOutEffect ? Texts.InOutEffectOut
            : string.Empty);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The frame rate goes to each Animation's ToExoString along with the keyframe index.
            var fps = exoOutputDescription.VideoInfo.FPS;
            // This block is written directly rather than through InOutEffectBase.GetExoFilter.
            // _disable is 1 when the effect is turned off, the toggles become 1 or 0, and
            // PlaybackRate is divided by 100, so the defaults give local step=1.0. The block ends
            // at the param line with no trailing newline.
            yield return
                $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={EffectTimeSeconds:F2}
                track1={X.ToExoString(keyFrameIndex, "F2", fps)}
                track2={Y.ToExoString(keyFrameIndex, "F2", fps)}
                track3={Z.ToExoString(keyFrameIndex, "F2", fps)}
                name=砕け散りながら登場退場@YMM4-2
                param=local is_in={(IsInEffect ? 1 : 0)};local is_out={(IsOutEffect ? 1 : 0)};local size={(Size):F1};local speed={(FlySpeed):F1};local grav={(FallSpeed):F1};local delay={(Delay):F1};local impact={(Impact):F1};local spin={(RandomRotate):F1};local diff={(RandomVector):F1};local step={(PlaybackRate / 100):F1};
                """;
        }

        /// <summary>
        /// Passes this settings object to the player-side effect of the same name.
        /// </summary>
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.InOutCrashEffect(devices, this);
        }
        /// <summary>
        /// Only the three origin animations are returned, because the numeric settings are plain
        /// doubles rather than Animation objects.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Z];

    }
}
