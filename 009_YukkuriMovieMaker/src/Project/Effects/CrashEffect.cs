/*
 * Holds the settings of a crash animation effect: a start time, a playback rate, a piece size and
 * five percentage tuning values, plus an animated X, Y, Z origin. Only the origin coordinates are
 * Animation objects, so only they are returned by GetAnimatables. The other settings are plain
 * doubles whose Range and DefaultValue attributes declare their limits and defaults.
 * CreateVideoEffect hands the object to the player-side CrashEffect. Exo export writes one
 * animation-effect block that puts start time and origin on tracks and everything else into param.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("CrashEffectName", [VideoEffectCategories.Animation], ["砕け散る", "クラッシュ", "crash", "割れ", "ガラス"], ResourceType = typeof(Texts))]
    internal class CrashEffect : VideoEffectBase
    {
        public override string Label => Texts.CrashEffectName;

        /// <summary>
        /// StartTime is measured in seconds and, being a plain double, cannot be keyframed. Its
        /// declared range is -100000 to 100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.CrashGroupName), Name = nameof(Texts.CrashEffectStartTimeName), Description = nameof(Texts.CrashEffectStartTimeDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", -100, 100, ResourceType = typeof(Texts))]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        public double StartTime { get => startTime; set => Set(ref startTime, value); }
        double startTime = 0;

        /// <summary>
        /// PlaybackRate is a percentage, where 100 means normal speed. Negative values fall inside
        /// the declared range.
        /// </summary>
        [Display(GroupName = nameof(Texts.CrashGroupName), Name = nameof(Texts.CrashEffectPlaybackRateName), Description = nameof(Texts.CrashEffectPlaybackRateDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", -200, 200)]
        [Range(-100000, 100000)]
        [DefaultValue(100.0)]
        public double PlaybackRate { get => playbackRate; set => Set(ref playbackRate, value); }
        double playbackRate = 100;

        /// <summary>
        /// Size is in pixels and declared non-negative, with a default of 50.
        /// </summary>
        [Display(GroupName = nameof(Texts.CrashGroupName), Name = nameof(Texts.CrashEffectSizeName), Description = nameof(Texts.CrashEffectSizeDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", 0, 100)]
        [Range(0, 100000)]
        [DefaultValue(50.0)]
        public double Size { get => size; set => Set(ref size, value); }
        double size = 50;

        [Display(GroupName = nameof(Texts.CrashFromGroupName), Name = nameof(Texts.CrashEffectXName), Description = nameof(Texts.CrashEffectXDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.CrashFromGroupName), Name = nameof(Texts.CrashEffectYName), Description = nameof(Texts.CrashEffectYDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.CrashFromGroupName), Name = nameof(Texts.CrashEffectZName), Description = nameof(Texts.CrashEffectZDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Z { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.CrashEffectFlySpeedName), Description = nameof(Texts.CrashEffectFlySpeedDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double FlySpeed { get => flySpeed; set => Set(ref flySpeed, value); }
        double flySpeed = 100;

        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.CrashEffectFallSpeedName), Description = nameof(Texts.CrashEffectFallSpeedDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double FallSpeed { get => fallSpeed; set => Set(ref fallSpeed, value); }
        double fallSpeed = 100;

        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.CrashEffectDelayName), Description = nameof(Texts.CrashEffectDelayDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double Delay { get => delay; set => Set(ref delay, value); }
        double delay = 100;

        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.CrashEffectImpactName), Description = nameof(Texts.CrashEffectImpactDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double Impact { get => impact; set => Set(ref impact, value); }
        double impact = 100;

        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.CrashEffectRandomRotateName), Description = nameof(Texts.CrashEffectRandomRotateDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double RandomRotate { get => randomRotate; set => Set(ref randomRotate, value); }
        double randomRotate = 100;

        [Display(GroupName = nameof(Texts.AnimationDetailsGroupName), Name = nameof(Texts.CrashEffectRandomVectorName), Description = nameof(Texts.CrashEffectRandomVectorDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double RandomVector { get => randomVector; set => Set(ref randomVector, value); }
        double randomVector = 100;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // StartTime is written as a constant two-decimal track, unlike the three origin
            // tracks, which are keyframed. Its type line is the fixed value 16. In param, step is
            // PlaybackRate divided by 100 and shown with one decimal, so 150 becomes 1.5 and 33
            // becomes 0.3.
            yield return $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={StartTime:F2}
                track1={X.ToExoString(keyFrameIndex, "F2", fps)}
                track2={Y.ToExoString(keyFrameIndex, "F2", fps)}
                track3={Z.ToExoString(keyFrameIndex, "F2", fps)}
                type=16
                param=size={Size:F1};speed={FlySpeed:F1};grav={FallSpeed:F1};delay={Delay:F1};impact={Impact:F1};spin={RandomRotate:F1};diff={RandomVector:F1};step={PlaybackRate / 100:F1};
                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The full namespace is required because this settings class shares the name
            // CrashEffect.
            return new Player.Video.Effects.CrashEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Only the origin animations are listed; every other setting is a plain double and is
            // not part of the animation list.
            return [X, Y, Z];
        }
    }
}
