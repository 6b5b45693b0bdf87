/*
 * Defines the sharpen filter's two animated settings, sharpness and threshold, and turns them into
 * either a rendering processor or a single exo filter block.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    //シャープ化
    [VideoEffect(nameof(Texts.SharpenEffectName), [VideoEffectCategories.Filtering], ["sharpen"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    public class SharpenEffect : VideoEffectBase
    {
        /// <summary>
        /// Falls back to an empty string when the localized name is null.
        /// </summary>
        public override string Label => Texts.SharpenEffectName ?? "";

        /// <summary>
        /// The slider and the constructor values share the 0 to 10 span; Threshold likewise uses 0
        /// to 100 for both.
        /// </summary>
        [Display(GroupName = nameof(Texts.SharpenEffectName), Name = nameof(Texts.SharpenEffectSharpnessName), Description = nameof(Texts.SharpenEffectSharpnessDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", 0, 10)]
        public Animation Sharpness { get; } = new Animation(0, 0, 10);
        [Display(GroupName = nameof(Texts.SharpenEffectName), Name = nameof(Texts.SharpenEffectThresholdName), Description = nameof(Texts.SharpenEffectThresholdDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Threshold { get; } = new Animation(0, 0, 100);
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // The raw literal ends at param= without a newline, so \r\n is appended to end the
            // block. _disable is 0 while the effect is enabled and 1 otherwise.
            yield return $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={Sharpness.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Threshold.ToExoString(keyFrameIndex, "F2", fps)}
                name=シャープ化@YMM4-未実装
                param=
                """ + "\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.SharpenEffect(devices, this);
        }

        /// <summary>
        /// Both animated settings are exposed, in declaration order.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Sharpness, Threshold];
    }
}
