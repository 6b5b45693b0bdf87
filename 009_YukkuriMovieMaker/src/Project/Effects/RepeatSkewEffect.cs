/*
 * Defines a repeating skew effect with animated X/Y angles, an animated center position and a
 * center-point mode chosen from SkewCenterPoint. The four animations follow the base ones in
 * GetAnimatables. The exo filter receives those four values, followed by a trailing local
 * assignment carrying the mode as an integer. Rendering is handed to a player-side processor built
 * from this instance.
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
    [VideoEffect("RepeatSkewEffectName", [VideoEffectCategories.Animation], ["skew"], true, IsAviUtlSupported = false,
        ResourceType = typeof(Texts))]
    class RepeatSkewEffect : RepeatEffectBase
    {
        /// <summary>
        /// Unlike the other repeat effects, the label is only the localized name and shows no
        /// parameter values.
        /// </summary>
        public override string Label => Texts.RepeatSkewEffectName;

        /// <summary>
        /// Holds the enum's default value until set. It is exported by its integer value, so
        /// renumbering SkewCenterPoint members changes exo output.
        /// </summary>
        private SkewCenterPoint centerPoint;
        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.RepeatSkewEffectCenterPointName), Description = nameof(Texts.RepeatSkewEffectCenterPointDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public SkewCenterPoint CenterPoint
        {
            get => centerPoint;
            set => Set(ref centerPoint, value);
        }

        /// <summary>
        /// Order here is base animatables, then AngleX, AngleY, CenterX, CenterY.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [.. base.GetAnimatables(), AngleX, AngleY, CenterX, CenterY];

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // GetExoFilter's text is concatenated with "local centerPoint=N;" and a CRLF, where N
            // is the integer cast of CenterPoint. For example, a member whose value is 2 yields
            // "local centerPoint=2;".
            yield return GetExoFilter(keyFrameIndex, exoOutputDescription, "反復傾斜変形", [
                AngleX.ToExoString(keyFrameIndex, "F1", fps),
                AngleY.ToExoString(keyFrameIndex, "F1", fps),
                CenterX.ToExoString(keyFrameIndex, "F1", fps),
                CenterY.ToExoString(keyFrameIndex, "F1", fps),
            ]) + $"local centerPoint={(int)CenterPoint};" + "\r\n";
        }

        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RepeatSkewEffect(devices, this);
        }

        /// <summary>
        /// Both angles share a slider of -90 to 90 degrees. The constructor is given -100000 and
        /// 100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.RepeatSkewEffectAngleXName), Description = nameof(Texts.RepeatSkewEffectAngleXDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -90, 90)]
        public Animation AngleX { get; } = new Animation(0, -100000, 100000, 0);

        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.RepeatSkewEffectAngleYName), Description = nameof(Texts.RepeatSkewEffectAngleYDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -90, 90)]
        public Animation AngleY { get; } = new Animation(0, -100000, 100000, 0);

        /// <summary>
        /// CenterX and CenterY carry SkewCenterPointCustomVisible, so their editor visibility
        /// follows that attribute rather than being fixed.
        /// </summary>
        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.RepeatSkewEffectCenterXName), Description = nameof(Texts.RepeatSkewEffectCenterXDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        [SkewCenterPointCustomVisible]
        public Animation CenterX { get; } = new Animation(0, -100000, 100000, 0);

        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.RepeatSkewEffectCenterYName), Description = nameof(Texts.RepeatSkewEffectCenterYDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        [SkewCenterPointCustomVisible]
        public Animation CenterY { get; } = new Animation(0, -100000, 100000, 0);
    }
}
