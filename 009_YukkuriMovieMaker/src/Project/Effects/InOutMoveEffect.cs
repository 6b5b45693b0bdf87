/*
 * Holds three pixel offsets for a move transition, all starting at zero. Exo export passes them as
 * three one-decimal arguments in a fixed order. CreateVideoEffect hands this instance to the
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
    [VideoEffect("InOutMoveEffectName", ["YMM4Key_EffectCategoryTransitionName"], ["move", "X", "Y", "描画位置", "座標"], true, true, ResourceType = typeof(Texts))]
    class InOutMoveEffect : InOutEffectBase
    {
        /// <summary>
        /// The same text is passed for both the in and the out case, so the label reads alike
        /// whichever one CreateLabelText picks.
        /// </summary>
        public override string Label => CreateLabelText(Texts.InOutMoveEffectLabel, Texts.InOutMoveEffectLabel);

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutMoveEffectValueName), Description = nameof(Texts.InOutMoveEffectValueDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", -500, 500)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        public double Value
        {
            get => value;
            set => Set(ref this.value, value);
        }
        /// <summary>
        /// The field has no initializer, so it starts at 0, matching DefaultValue(0.0).
        /// </summary>
        double value;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutMoveEffectValue2Name), Description = nameof(Texts.InOutMoveEffectValue2Desc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", -500, 500)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        public double Value2
        {
            get => value2;
            set => Set(ref value2, value);
        }
        double value2;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutMoveEffectValue3Name), Description = nameof(Texts.InOutMoveEffectValue3Desc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", -500, 500)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        public double Value3
        {
            get => value3;
            set => Set(ref value3, value);
        }
        double value3;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // Value, value2 and value3 fill the filter arguments in that order. Defaults yield
            // "0.0" three times, and 12.34 would be written as "12.3".
            yield return GetExoFilter("移動しながら登場", [value.ToString("F1"), value2.ToString("F1"), value3.ToString("F1")]);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InOutMoveEffect(devices, this);
        }
    }
}
