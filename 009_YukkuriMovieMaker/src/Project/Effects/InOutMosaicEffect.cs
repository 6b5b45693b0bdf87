/*
 * Holds a mosaic transition's single size setting. The setting is formatted for the exo filter,
 * and CreateVideoEffect hands this whole instance to the player-side processor of the same name.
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
    [VideoEffect("InOutMosaicEffectName", ["YMM4Key_EffectCategoryTransitionName"], ["モザイク", "mosaic"], true, true, ResourceType = typeof(Texts))]
    class InOutMosaicEffect : InOutEffectBase
    {
        public override string Label => CreateLabelText(Texts.InMosaicEffectLabel, Texts.OutMosaicEffectLabel);

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutMosaicEffectValueName), Description = nameof(Texts.InOutMosaicEffectValueDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", 1, 500)]
        [Range(0, 5000)]
        [DefaultValue(10.0)]
        public double Value
        {
            get => value;
            set => Set(ref this.value, value);
        }
        double value = 10;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // F0 rounds away the fraction, so the default 10 exports as "10" and 12.6 as "13";
            // unlike the blur effect, no decimal survives.
            yield return GetExoFilter("モザイクを解除しながら登場", [value.ToString("F0")]);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InOutMosaicEffect(devices, this);
        }
    }
}
