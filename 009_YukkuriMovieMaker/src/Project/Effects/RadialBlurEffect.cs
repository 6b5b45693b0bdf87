/*
 * Holds the settings of a radial blur effect: an animatable strength in percent, animatable X and
 * Y offsets in pixels, and a hard-border toggle. The label shows the blur percentage. Exo export
 * writes all four settings into one block. Rendering goes to the renderer class of the same name,
 * built from the devices and this instance.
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
    [VideoEffect("RadialBlurEffectName", ["YMM4Key_EffectCategoryFilteringName"],
        ["radial blur"
        ], ResourceType = typeof(Texts))]
    public class RadialBlurEffect : VideoEffectBase
    {
        /// <summary>
        /// Blur is evaluated with the arguments (0, 1, 30) and rounded with F0, so a value of 10
        /// shows as the name followed by "10%".
        /// </summary>
        public override string Label => $"{Texts.RadialBlurEffectName} {Blur.GetValue(0, 1, 30):F0}%";

        [Display(GroupName = nameof(Texts.RadialBlurGroupName), Name = nameof(Texts.RadialBlurEffectIsHardBorderModeName), Description = nameof(Texts.RadialBlurEffectIsHardBorderModeDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsHardBorderMode
        {
            get => isHardBorderMode;
            set => Set(ref isHardBorderMode, value);
        }
        /// <summary>
        /// Off by default, so exports write 0 until the toggle is turned on.
        /// </summary>
        bool isHardBorderMode = false;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Blur, X and Y are written with one decimal each, and the toggle becomes 1 or 0. The
            // blank line before the closing quotes ends the block with a newline, keeping it apart
            // from any block that follows.
            yield return $"""
_name=放射ブラー
_disable={(IsEnabled ? 0 : 1)}
範囲={Blur.ToExoString(keyFrameIndex, "F1", fps)}
X={X.ToExoString(keyFrameIndex, "F1", fps)}
Y={Y.ToExoString(keyFrameIndex, "F1", fps)}
サイズを固定={(IsHardBorderMode ? 1 : 0)}

""";
        }
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.RadialBlurEffect(devices, this);
        }

        /// <summary>
        /// Lists the same three animations that Label and the exo block read.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Blur, X, Y];

        [Display(GroupName = nameof(Texts.RadialBlurGroupName), Name = nameof(Texts.RadialBlurEffectBlurName), Description = nameof(Texts.RadialBlurEffectBlurDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 75)]
        public Animation Blur { get; } = new Animation(10, 0, 75);

        [Display(GroupName = nameof(Texts.RadialBlurGroupName), Name = nameof(Texts.RadialBlurEffectXName), Description = nameof(Texts.RadialBlurEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.RadialBlurGroupName), Name = nameof(Texts.RadialBlurEffectYName), Description = nameof(Texts.RadialBlurEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);
    }
}
