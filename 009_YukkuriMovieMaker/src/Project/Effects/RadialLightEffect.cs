/*
 * Holds the settings of a radial light effect, found by the search words "radial light", "flash"
 * and a Japanese alias. It has an animatable strength in percent, animatable X and Y offsets in
 * pixels, and a hard-border toggle. Its layout matches the radial blur effect: the label shows the
 * strength and exo export writes one block. Rendering goes to the renderer class of the same name,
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
    [VideoEffect("RadialLightEffectName", ["YMM4Key_EffectCategoryFilteringName"],
        ["radial light",
        "閃光", "flash"], ResourceType = typeof(Texts))]
    public class RadialLightEffect : VideoEffectBase
    {
        /// <summary>
        /// Value is evaluated with the arguments (0, 1, 30) and rounded with F0, so 12.6 shows as
        /// the name followed by "13%".
        /// </summary>
        public override string Label => $"{Texts.RadialLightEffectName} {Value.GetValue(0, 1, 30):F0}%";

        [Display(GroupName = nameof(Texts.RadialLightGroupName), Name = nameof(Texts.RadialLightEffectIsHardBorderModeName), Description = nameof(Texts.RadialLightEffectIsHardBorderModeDesc), Order = 100, ResourceType = typeof(Texts))]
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
            // Value, X and Y go out with one decimal each, and the toggle is written as 1 or 0.
            // The trailing blank line ends the block with a newline.
            yield return $"""
_name=閃光
_disable={(IsEnabled ? 0 : 1)}
強さ={Value.ToExoString(keyFrameIndex, "F1", fps)}
X={X.ToExoString(keyFrameIndex, "F1", fps)}
Y={Y.ToExoString(keyFrameIndex, "F1", fps)}
サイズを固定={(IsHardBorderMode ? 1 : 0)}

""";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.RadialLightEffect(devices, this);
        }

        /// <summary>
        /// Lists the same three animations that Label and the exo block read.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Value, X, Y];

        [Display(GroupName = nameof(Texts.RadialLightGroupName), Name = nameof(Texts.RadialLightEffectValueName), Description = nameof(Texts.RadialLightEffectValueDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Value { get; } = new Animation(10, 0, 100);

        [Display(GroupName = nameof(Texts.RadialLightGroupName), Name = nameof(Texts.RadialLightEffectXName), Description = nameof(Texts.RadialLightEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.RadialLightGroupName), Name = nameof(Texts.RadialLightEffectYName), Description = nameof(Texts.RadialLightEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);
    }
}
