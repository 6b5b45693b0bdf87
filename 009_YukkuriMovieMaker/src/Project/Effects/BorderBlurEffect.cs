/*
 * Defines a video effect that blurs the edges of an item, with one animated strength value.
 * Rendering is delegated to a player-side processor that is given this instance, and export writes
 * a single exo filter block.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.BorderBlurEffectName), ["YMM4Key_EffectCategoryFilteringName"], ["border blur"], ResourceType = typeof(Texts))]
    class BorderBlurEffect : VideoEffectBase
    {
        [Display(GroupName = nameof(Texts.BorderBlurGroupName), Name = nameof(Texts.BorderBlurEffectBlurName), Description = nameof(Texts.BorderBlurEffectBlurDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", 0, 50)]
        public Animation Blur { get; } = new Animation(10, 0, 250);

        /// <summary>
        /// The label samples Blur with the fixed arguments (0, 1, 30) and rounds it with F0, so the
        /// default of 10 shows as 10.
        /// </summary>
        public override string Label => $"{Texts.BorderBlurEffectName} {Blur.GetValue(0, 1, 30):F0}";

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Blur is written with one decimal. The other two keys are constants, so only Blur
            // varies between exports, and _disable is 0 while the effect is enabled.
            yield return $"_name=境界ぼかし\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"範囲={Blur.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"縦横比=0.0\r\n" +
                $"透明度の境界をぼかす=1\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.BorderBlurEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Blur];
    }
}
