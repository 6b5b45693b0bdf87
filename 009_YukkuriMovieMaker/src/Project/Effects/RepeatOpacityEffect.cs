/*
 * Defines a repeating opacity effect on top of RepeatEffectBase. It adds one animated Opacity
 * value and appends it to the base class's animatables. It builds a list label from sampled values
 * and emits an exo filter through the base GetExoFilter helper. For actual rendering it hands
 * itself to a player-side processor.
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
    [VideoEffect("RepeatOpacityEffectName", [VideoEffectCategories.Animation], ["不透明度", "点滅", "opacity", "blink", "alpha"],
        ResourceType = typeof(Texts))]
    class RepeatOpacityEffect : RepeatEffectBase
    {
        /// <summary>
        /// Opacity and the base class's Span are each sampled once with the fixed arguments 0, 1,
        /// 30, so the label shows a single value even when keyframes are set.
        /// </summary>
        public override string Label => $"{Texts.RepeatOpacityEffectName} {Opacity.GetValue(0, 1, 30):F0}%, {Span.GetValue(0, 1, 30):F2}秒";

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override bool IsCentering { get => false; set { } }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;

            // Only Opacity is passed as an extra parameter, with one decimal and the output frame
            // rate. The shared repeat values come from GetExoFilter.
            yield return GetExoFilter(keyFrameIndex, exoOutputDescription, "反復透過", [
                Opacity.ToExoString(keyFrameIndex, "F1", fps),
            ]);
        }

        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RepeatOpacityEffect(devices, this);
        }

        /// <summary>
        /// Base animatables come first and Opacity is appended, so the repeat parameters and
        /// Opacity are enumerated together.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [.. base.GetAnimatables(), Opacity];

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatOpacityEffectOpacityName), Description = nameof(Texts.RepeatOpacityEffectOpacityDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(0, 0, 100, 0);
    }
}
