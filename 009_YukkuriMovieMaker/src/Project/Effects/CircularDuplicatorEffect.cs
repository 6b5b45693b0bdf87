/*
 * Holds the settings of a layout effect: an animated count, radius and circumference percentage,
 * plus a switch that syncs the angle. CreateVideoEffect hands the object to the player-side
 * CircularDuplicatorEffect. Exo export writes one animation-effect block in which circumference
 * rate and radius are tracks, while the count and the angle switch are fixed param values.
 */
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
    [VideoEffect("CircularDuplicatorEffectName", [VideoEffectCategories.Layout], ["円周配置"], ResourceType = typeof(Texts), IsEffectItemSupported = false)]
    internal class CircularDuplicatorEffect : VideoEffectBase
    {
        public override string Label => Texts.CircularDuplicatorEffectName;


        [Display(GroupName = nameof(Texts.CircularDuplicatorEffectName), Name = nameof(Texts.CircularDuplicatorEffectCountName), Description = nameof(Texts.CircularDuplicatorEffectCountDesc), ResourceType = typeof(Texts), Order = 1)]
        [AnimationSlider("F0", "UnitCount", 1, 10, ResourceType = typeof(Texts))]
        public Animation Count { get; } = new Animation(4, 1, 100000);

        [Display(GroupName = nameof(Texts.CircularDuplicatorEffectName), Name = nameof(Texts.CircularDuplicatorEffectRadiusName), Description = nameof(Texts.CircularDuplicatorEffectRadiusDesc), ResourceType = typeof(Texts), Order = 2)]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Radius { get; } = new Animation(100, -100000, 100000);

        [Display(GroupName = nameof(Texts.CircularDuplicatorEffectName), Name = nameof(Texts.CircularDuplicatorEffectCircumferenceRateName), Description = nameof(Texts.CircularDuplicatorEffectCircumferenceRateDesc), ResourceType = typeof(Texts), Order = 3)]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation CircumferenceRate { get; } = new Animation(100, 0, 100000);


        [Display(GroupName = nameof(Texts.CircularDuplicatorEffectName), Name = nameof(Texts.CircularDuplicatorEffectIsSyncedAngleName), Description = nameof(Texts.CircularDuplicatorEffectIsSyncedAngleDesc), ResourceType = typeof(Texts), Order = 4)]
        [ToggleSlider]
        public bool IsSyncedAngle { get => isSyncedAngle; set => Set(ref isSyncedAngle, value); }
        bool isSyncedAngle = true;


        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Count is sampled only once, at frame 0 of a one-frame span at 30 fps, and then cast
            // to int. An animated count therefore exports as a single truncated number: a first
            // value of 4.7 writes num=4. The rot flag is inverted, giving 0 when IsSyncedAngle is
            // on and 1 when it is off.
            yield return $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={CircumferenceRate.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Radius.ToExoString(keyFrameIndex, "F2", fps)}
                name=複製して反転@YMM4
                param=num={(int)Count.GetValue(frame: 0, totalFrame: 1, fps: 30):F0};rot={(IsSyncedAngle ? 0 : 1)};
                
                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The full namespace is required because this settings class is itself named
            // CircularDuplicatorEffect.
            return new Player.Video.Effects.CircularDuplicatorEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // IsSyncedAngle is a plain bool, so only the three Animation values are listed.
            return [Count, Radius, CircumferenceRate];
        }
    }
}
