/*
 * Mirrors the outside-frame transition in its one setting, a side chosen from TopBottomLeftRight
 * that starts at Left. Only the exo filter name, the label texts and the processor class differ.
 * CreateVideoEffect hands this instance to the player-side processor of the same name.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("InOutMoveFromOutsideImageEffectName", ["YMM4Key_EffectCategoryTransitionName"], ["move"], false, true, ResourceType = typeof(Texts))]
    class InOutMoveFromOutsideImageEffect : InOutEffectBase
    {
        public override string Label => CreateLabelText(Texts.InMoveFromOutsideImageEffectLabel, Texts.OutMoveFromOutsideImageEffectLabel);

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutMoveFromOutsideImageEffectValueName), Description = nameof(Texts.InOutMoveFromOutsideImageEffectValueDesc), Order = 0, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TopBottomLeftRight Value
        {
            get => value;
            set => Set(ref this.value, value);
        }
        TopBottomLeftRight value = TopBottomLeftRight.Left;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // As in the frame variant, the side is written as the enum's underlying number, so the
            // order of TopBottomLeftRight decides what exported files contain.
            yield return GetExoFilter("領域外から登場", [$"{(int)value}"]);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InOutMoveFromOutsideImageEffect(devices, this);
        }
    }
}
