/*
 * Describes a Gaussian blur with an animatable radius and a hard-border switch. The player's
 * processor of the same name receives this object for rendering. For exo export, the settings map
 * onto a single blur filter block.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("GaussianBlurEffectName", ["YMM4Key_EffectCategoryFilteringName"], ["Gaussian Blur", "ガウスぼかし", "ガウシアンブラー"], true, true, ResourceType = typeof(Texts))]
    public class GaussianBlurEffect : VideoEffectBase
    {
        /// <summary>
        /// The label shows the blur value from GetValue(0, 1, 30) rounded to whole pixels, for
        /// example "10px" by default.
        /// </summary>
        public override string Label => $"{Texts.GaussianBlurEffectName} {Blur.GetValue(0, 1, 30):F0}px";

        /// <summary>
        /// The slider covers 0 to 50, while the Animation is built with 10, 0 and 250.
        /// </summary>
        [Display(GroupName = nameof(Texts.GaussianBlurGroupName), Name = nameof(Texts.GaussianBlurEffectBlurName), Description = nameof(Texts.GaussianBlurEffectBlurDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F1", "", 0, 50)]
        public Animation Blur { get; } = new Animation(10, 0, 250);

        /// <summary>
        /// This switch sets the size-fixed field of the exported block: 1 when on and 0 when off.
        /// </summary>
        [Display(GroupName = nameof(Texts.GaussianBlurGroupName), Name = nameof(Texts.GaussianBlurEffectIsHardBorderModeName), Description = nameof(Texts.GaussianBlurEffectIsHardBorderModeDesc), ResourceType = typeof(Texts), Order = 100)]
        [ToggleSlider]
        public bool IsHardBorderMode
        {
            get => isHardBorderMode;
            set => Set(ref isHardBorderMode, value);
        }

        bool isHardBorderMode;

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Blur];

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.GaussianBlurEffect(devices, this);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The range is exported as double the blur value, with no decimals. For example, a
            // blur of 10 is written as 20. The aspect and light-strength fields are fixed at zero.
            yield return $"_name=ぼかし\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"範囲={Blur.ToExoString(keyFrameIndex, "F0", fps, value => value * 2)}\r\n" +
                $"縦横比=0.0\r\n" +
                $"光の強さ=0\r\n" +
                $"サイズ固定={(IsHardBorderMode ? 1 : 0)}\r\n";
        }
    }
}
