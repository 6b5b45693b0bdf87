/*
 * Describes a fade transition built on InOutEffectBase. Value is passed as its single extra exo
 * track, and the object itself is handed to the player-side fade renderer.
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
    [VideoEffect("InOutFadeEffectName", ["YMM4Key_EffectCategoryTransitionName"], ["フェードアウト", "fade in", "fade out"], true, true,
        ResourceType = typeof(Texts))]

    internal class InOutFadeEffect : InOutEffectBase
    {
        /// <summary>
        /// Starts at 0, the same as DefaultValue; Range keeps it between 0 and 100 percent.
        /// </summary>
        private double value;

        /// <summary>
        /// Uses three separate labels: the combined fade name when both ends are on, the fade-out
        /// text whenever in is off, and otherwise the fade-in text.
        /// </summary>
        public override string Label => CreateLabelText(
            Texts.InOutFadeEffectName,
            Texts.FadeInEffectLabel,
            Texts.FadeOutEffectLabel
        );

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutFadeEffectValueName), Description = nameof(Texts.InOutFadeEffectValueDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 100)]
        [Range(0, 100)]
        [DefaultValue(0.0)]
        public double Value
        {
            get => value;
            set => Set(ref this.value, value);
        }
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // Formatted with one decimal, so a Value of 25 becomes track1=25.0.
            yield return GetExoFilter("フェード",
                [$"{value:F1}"]);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.InOutFadeEffect(devices, this);
        }
    }
}
