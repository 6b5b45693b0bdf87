/*
 * Describes a transition that blurs an item's edges as it enters or leaves. It reuses the in/out
 * toggles, duration and easing from InOutEffectBase. Value is the blur amount, which goes into the
 * exo text and into the player-side renderer.
 */
using System.ComponentModel;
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
    [VideoEffect("InOutBorderBlurEffectName", ["YMM4Key_EffectCategoryTransitionName"], ["border blur"], false, true,
        ResourceType = typeof(Texts))]

    internal class InOutBorderBlurEffect : InOutEffectBase
    {
        /// <summary>
        /// Blur amount; it starts at 10, the same as DefaultValue.
        /// </summary>
        private double value = 10;


        public override string Label => CreateLabelText(
            Texts.InBorderBlurEffectLabel,
            Texts.OutBorderBlurEffectLabel
        );

        /// <summary>
        /// The slider spans 0 to 50, while Range accepts up to 250, so a typed value can go past
        /// the slider's end.
        /// </summary>
        [Display(GroupName = nameof(Texts.BorderBlurGroupName), Name = nameof(Texts.InOutBorderBlurEffectValueName), Description = nameof(Texts.InOutBorderBlurEffectValueDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "", 0, 50)]
        [Range(0, 5 * 50)]
        [DefaultValue(10.0)]
        public double Value
        {
            get => value;
            set => Set(ref this.value, value);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The cast truncates toward zero for the exo track, so 12.7 is written as 12.
            yield return GetExoFilter("境界ぼかし解除しながら登場", [$"{(int)value}"]);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // Hands this settings object to the player-side effect of the same name.
            return new YukkuriMovieMaker.Player.Video.Effects.InOutBorderBlurEffect(devices, this);
        }
    }
}
