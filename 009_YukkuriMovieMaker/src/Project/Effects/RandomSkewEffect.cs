/*
 * Defines a random-skew video effect with X and Y skew angles and a selectable centre of the skew.
 * Its VideoEffect attribute sets IsAviUtlSupported to false. The exo text comes from the inherited
 * GetExoFilter with the four animations, and the centre-point choice is appended afterwards as an
 * extra local. CreateVideoEffect gives this instance to Player.Video.Effects.RandomSkewEffect.
 * GetAnimatables appends AngleX, AngleY, CenterX and CenterY to the base list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.RandomSkewEffectName), ["YMM4Key_EffectCategoryAnimationName"], ["skew"], true, true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class RandomSkewEffect : RandomEffectBase
    {
        /// <summary>
        /// Unlike the other random effects, the label shows only the effect name, with no current
        /// values.
        /// </summary>
        public override string Label => Texts.RandomSkewEffectName;

        /// <summary>
        /// With no initializer, the field holds the enum's zero value until the user picks another
        /// in the combo box.
        /// </summary>
        private SkewCenterPoint centerPoint;
        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.RandomSkewEffectCenterPointName), Description = nameof(Texts.RandomSkewEffectCenterPointDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public SkewCenterPoint CenterPoint { get => centerPoint; set => Set(ref centerPoint, value); }

        /// <summary>
        /// The angle slider spans -90 to 90°, while the Animation accepts -100000 to 100000, so
        /// typed values can go beyond the slider.
        /// </summary>
        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.RandomSkewEffectAngleXName), Description = nameof(Texts.RandomSkewEffectAngleXDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -90, 90)]
        public Animation AngleX { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.RandomSkewEffectAngleYName), Description = nameof(Texts.RandomSkewEffectAngleYDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -90, 90)]
        public Animation AngleY { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// CenterX and CenterY carry SkewCenterPointCustomVisible, and the angles do not. The
        /// custom offsets are pixel values from -500 to 500 on the slider.
        /// </summary>
        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.RandomSkewEffectCenterXName), Description = nameof(Texts.RandomSkewEffectCenterXDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        [SkewCenterPointCustomVisible]
        public Animation CenterX { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.RandomSkewEffectCenterYName), Description = nameof(Texts.RandomSkewEffectCenterYDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        [SkewCenterPointCustomVisible]
        public Animation CenterY { get; } = new Animation(0, -100000, 100000);

        protected override IEnumerable<IAnimatable> GetAnimatables() => base.GetAnimatables().Concat([AngleX, AngleY, CenterX, CenterY]);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            yield return GetExoFilter(keyFrameIndex, "ランダム傾斜変形", fps,
                AngleX.ToExoString(keyFrameIndex, "F1", fps),
                AngleY.ToExoString(keyFrameIndex, "F1", fps),
                CenterX.ToExoString(keyFrameIndex, "F1", fps),
                CenterY.ToExoString(keyFrameIndex, "F1", fps)) + $"local centerPoint={(int)centerPoint};" + "\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RandomSkewEffect(devices, this);
        }
    }
}
