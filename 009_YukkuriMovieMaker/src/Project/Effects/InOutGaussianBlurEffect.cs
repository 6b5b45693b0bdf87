/*
 * Describes a blur transition with one blur amount. The editor exposes the amount, exo export
 * writes it as a single filter argument, and CreateVideoEffect hands this same instance to the
 * player-side processor of the same name.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("InOutGaussianBlurEffectName", ["YMM4Key_EffectCategoryTransitionName"], ["Gaussian Blur", "ガウスぼかし", "ガウシアンブラー"], true, true, ResourceType = typeof(Texts))]
    class InOutGaussianBlurEffect : InOutEffectBase
    {
        public override string Label => CreateLabelText(Texts.InGaussianBlurEffectLabel, Texts.OutGaussianBlurEffectLabel);

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutGaussianBlurEffectValueName), Description = nameof(Texts.InOutGaussianBlurEffectValueDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "", 0, 10)]
        [Range(0, 250)]
        [DefaultValue(3.0)]
        public double Value
        {
            get => value;
            set => Set(ref this.value, value);
        }
        double value = 3;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The amount goes out with one decimal, so the default 3 becomes "3.0" and 2.46
            // becomes "2.5".
            yield return GetExoFilter("ぼかしを解除しながら登場", [value.ToString("F1")]);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InOutGaussianBlurEffect(devices, this);
        }
    }
}
