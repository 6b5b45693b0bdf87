/*
 * Holds the settings of a polar-transform video effect with two animatable values, a core width
 * and a twist angle. Exo export writes both into one block beside two fixed entries.
 * CreateVideoEffect passes the graphics devices and this instance to the renderer class of the
 * same name.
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
    [VideoEffect("PolarTransformEffectName"
        , ["YMM4Key_EffectCategoryDrawingName"]
        , ["polar"]
        , ResourceType = typeof(Texts))]
    class PolarTransformEffect : VideoEffectBase
    {
        public override string Label => Texts.PolarTransformEffectName;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The two middle entries are constants (100.0 and 0.0), not tied to any property.
            // CoreWidth is written with F0, so 12.4 becomes 12. TwistAngle is mapped through x /
            // 360.0, turning degrees into turns, so 720° is written as 2.0.
            yield return $"""
_name=極座標変換
_disable={(IsEnabled ? 0 : 1)}
中心幅={CoreWidth.ToExoString(keyFrameIndex, "F0", fps)}
拡大率=100.0
回転=0.0
渦巻={TwistAngle.ToExoString(keyFrameIndex, "F1", fps, x => x / 360.0)}

""";
        }
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.PolarTransformEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [CoreWidth, TwistAngle];

        [Display(GroupName = nameof(Texts.PolarTransformGroupName), Name = nameof(Texts.PolarTransformEffectCoreWidthName), Description = nameof(Texts.PolarTransformEffectCoreWidthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", 0, 100)]
        public Animation CoreWidth { get; } = new Animation(0, 0, 2000);

        [Display(GroupName = nameof(Texts.PolarTransformGroupName), Name = nameof(Texts.PolarTransformEffectTwistAngleName), Description = nameof(Texts.PolarTransformEffectTwistAngleDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation TwistAngle { get; } = new Animation(0, -2880, 2880);
    }
}
