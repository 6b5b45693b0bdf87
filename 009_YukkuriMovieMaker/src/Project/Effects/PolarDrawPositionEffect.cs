/*
 * Holds the settings of a video effect that places an object's drawing position by polar values:
 * two angles and a radius, each animatable, plus a sync-rotation toggle. The editor builds its
 * controls from the Display and slider attributes. Label reads the three animations at fixed
 * arguments, and exo export writes them into one text block. CreateVideoEffect hands this instance
 * to the renderer class of the same name, in the Player namespace.
 */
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
    [VideoEffect("PolarDrawPositionEffectName"
        , ["YMM4Key_EffectCategoryDrawingName"], ["X", "Y"]
        , ResourceType = typeof(Texts))]
    class PolarDrawPositionEffect : VideoEffectBase
    {
        /// <summary>
        /// Evaluates Angle, Angle2 and Radius with the arguments (0, 1, 30) and rounds each with
        /// F0, so values of 45.6, 0 and 120 show as the name followed by "46°, 0°, 120px".
        /// </summary>
        public override string Label => $"{Texts.PolarDrawPositionEffectName} {Angle.GetValue(0, 1, 30):F0}°, {Angle2.GetValue(0, 1, 30):F0}°, {Radius.GetValue(0, 1, 30):F0}px";

        [Display(GroupName = nameof(Texts.PolarDrawPositionEffectName), Name = nameof(Texts.PolarDrawPositionEffectSyncRotationName), Description = nameof(Texts.PolarDrawPositionEffectSyncRotationDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsSyncRotation
        {
            get => isSyncRotation;
            set => Set(ref isSyncRotation, value);
        }
        /// <summary>
        /// Starts true, so a newly created effect exports isSyncRotation=1 until the toggle is
        /// turned off.
        /// </summary>
        bool isSyncRotation = true;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Emits one block whose three tracks carry Angle, Angle2 and Radius with two decimals.
            // The toggle goes into param as the statement local isSyncRotation=1; or =0;. The
            // blank line before the closing quotes ends the block with a newline.
            yield return $"""
_name=アニメーション効果
_disable={(IsEnabled ? 0 : 1)}
track0={Angle.ToExoString(keyFrameIndex, "F2", fps)}
track1={Angle2.ToExoString(keyFrameIndex, "F2", fps)}
track2={Radius.ToExoString(keyFrameIndex, "F2", fps)}
name=描画位置（極座標）@YMM4-未実装
param={$"local isSyncRotation={(IsSyncRotation ? 1 : 0)};"}

""";
        }
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // Fully qualified because the renderer class shares this class's name; the devices
            // argument is not passed along.
            return new YukkuriMovieMaker.Player.Video.Effects.PolarDrawPositionEffect(this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Angle, Angle2, Radius];

        [Display(GroupName = nameof(Texts.PolarDrawPositionEffectName), Name = nameof(Texts.PolarDrawPositionEffectRadiusName), Description = nameof(Texts.PolarDrawPositionEffectRadiusDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Radius { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.PolarDrawPositionEffectName), Name = nameof(Texts.PolarDrawPositionEffectAngleName), Description = nameof(Texts.PolarDrawPositionEffectAngleDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.PolarDrawPositionEffectName), Name = nameof(Texts.PolarDrawPositionEffectAngle2Name), Description = nameof(Texts.PolarDrawPositionEffectAngle2Desc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle2 { get; } = new Animation(0, -100000, 100000);
    }
}
