/*
 * Describes a crop that cuts the image along an angled line, with five animated parameters: centre
 * X and Y, angle, blur and width. CreateExoVideoFilters writes the values into an exo filter
 * block. CreateVideoEffect passes this same object to the player-side CropByAngleEffect processor,
 * which reads these properties while rendering. GetAnimatables lists the same five animations.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("CropByAngleEffectName", ["YMM4Key_EffectCategoryCompositionName"], ["clipping", "crop"], false, ResourceType = typeof(Texts))]
    internal class CropByAngleEffect : VideoEffectBase
    {
        /// <summary>
        /// Angle and Width are read at frame 0 of a one-frame item at 30 fps. The label therefore
        /// shows their starting values rounded to whole numbers, not the values at the playhead.
        /// </summary>
        public override string Label => $"{Texts.CropByAngleEffectName} {Angle.GetValue(0, 1, 30):F0}°, {Width.GetValue(0, 1, 30):F0}px";

        /// <summary>
        /// Each slider spans ±500 px or ±360°, while each Animation is built with ±100000. Values
        /// typed in or keyed can go well beyond the slider ends.
        /// </summary>
        [Display(GroupName = "CropByAngleGroupName", Name = "CropByAngleEffectXName", Description = "CropByAngleEffectXDesc", Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = "CropByAngleGroupName", Name = "CropByAngleEffectYName", Description = "CropByAngleEffectYDesc", Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = "CropByAngleGroupName", Name = "CropByAngleEffectAngleName", Description = "CropByAngleEffectAngleDesc", Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = "CropByAngleGroupName", Name = "CropByAngleEffectBlurName", Description = "CropByAngleEffectBlurDesc", Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", 0, 50)]
        public Animation Blur { get; } = new Animation(0, 0, 250);

        [Display(GroupName = "CropByAngleGroupName", Name = "CropByAngleEffectWidthName", Description = "CropByAngleEffectWidthDesc", Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Width { get; } = new Animation(0, -100000, 100000);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // Each line is a key=value pair, and _disable is the inverse of IsEnabled. Angle keeps
            // one decimal and the other values are rounded. Blur is doubled on export, so a blur
            // of 12.5 is written as 25.
            yield return $"""
                _name=斜めクリッピング
                _disable={(IsEnabled ? 0 : 1)}
                中心X={X.ToExoString(keyFrameIndex, "F0", fps)}
                中心Y={Y.ToExoString(keyFrameIndex, "F0", fps)}
                角度={Angle.ToExoString(keyFrameIndex, "F1", fps)}
                ぼかし={Blur.ToExoString(keyFrameIndex, "F0", fps, x => x * 2)}
                幅={Width.ToExoString(keyFrameIndex, "F0", fps)}

                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.CropByAngleEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Angle, Blur, Width];
    }
}
