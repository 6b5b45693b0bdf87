/*
 * Defines a rounded-corner effect with an animated radius and blur. For exo export it is written
 * as an animation-effect block that calls a named script, with radius and blur in track0 and
 * track1. Rendering is done by a player-side processor built from this instance.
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
    [VideoEffect("RoundCornerEffectName", [VideoEffectCategories.Filtering], ["Rounded corners"],
        ResourceType = typeof(Texts))]
    internal class RoundCornerEffect : VideoEffectBase
    {
        /// <summary>
        /// Radius is sampled once with the fixed arguments 0, 1, 30 and shown as whole pixels.
        /// </summary>
        public override string Label => $"{Texts.RoundCornerEffectName} {Radius.GetValue(0, 1, 30):F0}px";

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // Radius is rescaled by x * 2 * 2 / 3 before export. For example, a radius of 15
            // becomes 15 × 4 / 3 = 20. Blur is exported unscaled, and param is left empty.
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Radius.ToExoString(keyFrameIndex, "F2", fps, x => x * 2 * 2 / 3)}\r\n" +
                $"track1={Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=角丸め@YMM4-2\r\n" +
                $"param=\r\n";
        }

        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RoundCornerEffect(devices, this);
        }

        /// <summary>
        /// Radius and Blur are the only animatables.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Radius, Blur];

        [Display(GroupName = nameof(Texts.RoundCornerGroupName), Name = nameof(Texts.RoundCornerEffectRadiusName), Description = nameof(Texts.RoundCornerEffectRadiusDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 50)]
        public Animation Radius { get; } = new Animation(10, 0, 250, 0);

        [Display(GroupName = nameof(Texts.RoundCornerGroupName), Name = nameof(Texts.RoundCornerEffectBlurName), Description = nameof(Texts.RoundCornerEffectBlurDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 50)]
        public Animation Blur { get; } = new Animation(1, 0, 100, 0);
    }
}
