/*
 * Describes a blur smeared along one direction, with an animated strength (StandardDeviation), an
 * animated angle and a hard-border toggle. The exo export writes these as a directional blur
 * filter. CreateVideoEffect gives this object to the player-side DirectionalBlurEffect processor
 * that renders it.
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
    [VideoEffect("DirectionalBlurEffectName", ["YMM4Key_EffectCategoryFilteringName"], ["Directional Blur", "方向ぼかし", "移動ぼかし", "ディレクショナルブラー"], ResourceType = typeof(Texts))]
    internal class DirectionalBlurEffect : VideoEffectBase
    {
        public override string Label => $"{Texts.DirectionalBlurEffectName} {StandardDeviation.GetValue(0, 1, 30):F0}, {Angle.GetValue(0, 1, 30):F0}°";

        /// <summary>
        /// Starts at 100. The slider's 0–250 equals the bounds passed to the Animation, unlike
        /// Angle, whose ±100000 goes far past its ±360 slider.
        /// </summary>
        [Display(GroupName = "DirectionalBlurGroupName", Name = "DirectionalBlurEffectStandardDeviationName", Description = "DirectionalBlurEffectStandardDeviationDesc", Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", 0, 250)]
        public Animation StandardDeviation { get; } = new Animation(100, 0, 250);

        [Display(GroupName = "DirectionalBlurGroupName", Name = "DirectionalBlurEffectAngleName", Description = "DirectionalBlurEffectAngleDesc", Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// Plain bool with one value for the whole item. The exo block writes it as the fixed-size
        /// flag.
        /// </summary>
        bool isHardBorderMode = false;
        [Display(GroupName = "DirectionalBlurGroupName", Name = "DirectionalBlurEffectIsHardBorderModeName", Description = "DirectionalBlurEffectIsHardBorderModeDesc", Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsHardBorderMode { get => isHardBorderMode; set => Set(ref isHardBorderMode, value); }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // StandardDeviation is doubled and kept to one decimal, so 100 is written as 200.0.
            // The hard-border toggle is written as 1 or 0.
            yield return $"""
                _name=方向ブラー
                _disable={(IsEnabled ? 0 : 1)}
                範囲={StandardDeviation.ToExoString(keyFrameIndex, "F1", fps, x => x * 2)}
                角度={Angle.ToExoString(keyFrameIndex, "F1", fps)}
                サイズ固定={(IsHardBorderMode ? 1 : 0)}

                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.DirectionalBlurEffect(devices, this);
        }

        /// <summary>
        /// IsHardBorderMode is a plain bool, so only the two animations are listed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [StandardDeviation, Angle];
    }
}
