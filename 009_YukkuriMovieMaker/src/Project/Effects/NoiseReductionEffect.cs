/*
 * Defines a video noise-reduction effect with three animated settings: strength, pixel range and
 * threshold. CreateVideoEffect builds a processor from the devices and this instance.
 * CreateExoVideoFilters writes the three values as tracks of a generic animation-effect block in
 * exo text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("NoiseReductionEffectName", ["YMM4Key_EffectCategoryFilteringName"], ["noise reduction","denoise"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    public class NoiseReductionEffect : VideoEffectBase
    {
        /// <summary>
        /// Strength is sampled at frame 0, so the default label ends in "100%".
        /// </summary>
        public override string Label => $"{Texts.NoiseReductionEffectName} {Strength.GetValue(0, 1, 30):F0}%";

        [Display(GroupName = nameof(Texts.NoiseReductionGroupName), Name = nameof(Texts.NoiseReductionEffectStrengthName), Description = nameof(Texts.NoiseReductionEffectStrengthDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100, 0);

        /// <summary>
        /// MinRange and MaxRange feed both the slider attribute and the Animation bounds, which
        /// keeps the two ranges equal.
        /// </summary>
        const double MinRange = 1;
        const double MaxRange = 8;
        [Display(GroupName = nameof(Texts.NoiseReductionGroupName), Name = nameof(Texts.NoiseReductionEffectRangeName), Description = nameof(Texts.NoiseReductionEffectRangeDesc), ResourceType = typeof(Texts), Order = 101)]
        [AnimationSlider("F0", "px", MinRange, MaxRange)]
        public Animation Range { get; } = new Animation(2, MinRange, MaxRange, 0);

        [Display(GroupName = nameof(Texts.NoiseReductionGroupName), Name = nameof(Texts.NoiseReductionEffectThresholdName), Description = nameof(Texts.NoiseReductionEffectThresholdDesc), ResourceType = typeof(Texts), Order = 102)]
        [AnimationSlider("F0", "", 0, 200)]
        public Animation Threshold { get; } = new Animation(20, 0, 200, 0);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;

            // The block places Strength, Range and Threshold in track0, track1 and track2, in that
            // order, each with two decimals. _disable is 0 when the effect is enabled. The name
            // line is fixed and param is left empty.
            yield return $"_name=アニメーション効果\r\n" +
                         $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                         $"track0={Strength.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                         $"track1={Range.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                         $"track2={Threshold.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                         $"name=ノイズ除去@YMM4-未実装\r\n" +
                         $"param=\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The processor gets the devices and this instance, and reads the animations when it
            // renders.
            return new Player.Video.Effects.NoiseReductionEffect(devices, this);
        }

        /// <summary>
        /// All three animations are listed; the order matches the exo tracks.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength,Range, Threshold];

    }
}
