/*
 * Holds the settings of a posterize effect with three animatable values, R, G and B, whose sliders
 * and Animation bounds both span 2 to 16. The attribute sets IsAviUtlSupported = false, and the
 * class still produces an exo block. Rendering goes to the renderer class of the same name, built
 * from the devices and this instance.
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
    [VideoEffect("PosterizeEffectName", ["YMM4Key_EffectCategoryCompositionName"], ["posterize"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    public class PosterizeEffect : VideoEffectBase
    {
        /// <summary>
        /// Falls back to an empty string when the resource lookup returns null.
        /// </summary>
        public override string Label => Texts.PosterizeEffectName ?? "";

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.PosterizeEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [R, G, B];

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Tracks 0 to 2 carry R, G and B in that order with two decimals, while the sliders
            // show whole numbers (F0), so 4 is written as 4.00. The param line is left empty.
            yield return $"""
_name=アニメーション効果
_disable={(IsEnabled ? 0 : 1)}
track0={R.ToExoString(keyFrameIndex, "F2", fps)}
track1={G.ToExoString(keyFrameIndex, "F2", fps)}
track2={B.ToExoString(keyFrameIndex, "F2", fps)}
name=減色@YMM4-未実装
param=

""";
        }

        [Display(GroupName = nameof(Texts.PosterizeGroupName), Name = nameof(Texts.PosterizeEffectRName), Description = nameof(Texts.PosterizeEffectRDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 2, 16)]
        public Animation R { get; } = new Animation(4, 2, 16);
        [Display(GroupName = nameof(Texts.PosterizeGroupName), Name = nameof(Texts.PosterizeEffectGName), Description = nameof(Texts.PosterizeEffectGDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 2, 16)]
        public Animation G { get; } = new Animation(4, 2, 16);
        [Display(GroupName = nameof(Texts.PosterizeGroupName), Name = nameof(Texts.PosterizeEffectBName), Description = nameof(Texts.PosterizeEffectBDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 2, 16)]
        public Animation B { get; } = new Animation(4, 2, 16);
    }
}
