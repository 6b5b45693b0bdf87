/*
 * Describes a gamma-correction filter with an overall gamma and separate red, green and blue
 * factors, all animatable. Rendering passes this object to the player's processor of the same
 * name. The exo path writes the four values as tracks of an animation-effect block. The attribute
 * marks the effect as not supported for AviUtl.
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
    /// <summary>
    /// IsAviUtlSupported is false, while CreateExoVideoFilters below still produces a block.
    /// </summary>
    [VideoEffect("GammaCorrectionEffectName", ["YMM4Key_EffectCategoryFilteringName"], ["gamma correction"], true, true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    public class GammaCorrectionEffect : VideoEffectBase
    {
        /// <summary>
        /// Each channel in the label is its own factor multiplied by the overall gamma, shown to
        /// one decimal. For example, Gamma 2.0 with Red 0.5 shows "R:1.0".
        /// </summary>
        public override string Label => $"{Texts.GammaCorrectionEffectName} " +
            $"R:{Red.GetValue(0, 1, 30) * Gamma.GetValue(0, 1, 30):F1}, " +
            $"G:{Green.GetValue(0, 1, 30) * Gamma.GetValue(0, 1, 30):F1}, " +
            $"B:{Blue.GetValue(0, 1, 30) * Gamma.GetValue(0, 1, 30):F1}";

        /// <summary>
        /// All four values share these bounds: the slider runs from 0.01 to 2, and the Animation is
        /// built with 1, 0.01 and 10, so values above 2 can only be reached outside the slider.
        /// None of the bounds reach zero.
        /// </summary>
        [Display(GroupName = nameof(Texts.GammaCorrectionGroupName), Name = nameof(Texts.GammaCorrectionEffectGammaName), Description = nameof(Texts.GammaCorrectionEffectGammaDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F2", "", 0.01, 2)]
        public Animation Gamma { get; } = new Animation(1, 0.01, 10);

        [Display(GroupName = nameof(Texts.GammaCorrectionGroupName), Name = nameof(Texts.GammaCorrectionEffectRedName), Description = nameof(Texts.GammaCorrectionEffectRedDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F2", "", 0.01, 2)]
        public Animation Red { get; } = new Animation(1, 0.01, 10);

        [Display(GroupName = nameof(Texts.GammaCorrectionGroupName), Name = nameof(Texts.GammaCorrectionEffectGreenName), Description = nameof(Texts.GammaCorrectionEffectGreenDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F2", "", 0.01, 2)]
        public Animation Green { get; } = new Animation(1, 0.01, 10);

        [Display(GroupName = nameof(Texts.GammaCorrectionGroupName), Name = nameof(Texts.GammaCorrectionEffectBlueName), Description = nameof(Texts.GammaCorrectionEffectBlueDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F2", "", 0.01, 2)]
        public Animation Blue { get; } = new Animation(1, 0.01, 10);



        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.GammaCorrectionEffect(devices, this);
        }

        /// <summary>
        /// Lists the four numeric values, in the same order they are written as tracks during
        /// export.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Gamma, Red, Green, Blue];

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // track0 to track3 hold gamma, red, green and blue, each to two decimals. param is
            // left empty.
            yield return $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Gamma.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={Red.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Green.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={Blue.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=ガンマ調整@YMM4-未実装\r\n" +
                $"param=\r\n";
        }
    }
}
