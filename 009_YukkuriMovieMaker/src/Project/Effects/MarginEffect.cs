/*
 * Declares a margin effect that pads an image by four animated pixel amounts: top, bottom, left
 * and right. The same four values drive three outputs: the label text, the player-side
 * MarginEffect built by CreateVideoEffect, and a single exo block.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;
using VideoEffects = YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Project.Effects
{
#pragma warning disable CA1822
    [VideoEffect(nameof(Texts.MarginEffectName), [VideoEffectCategories.Drawing], ["margin", "padding", "領域拡張"])]
    class MarginEffect : VideoEffectBase
    {
        /// <summary>
        /// Each side is read with the same fixed arguments 0, 1, 30, so the text does not depend on
        /// any playback position. F0 rounds to whole pixels; for example, a Top of 12.6 prints as
        /// 13px.
        /// </summary>
        public override string Label => $"{Texts.MarginEffectName} {Texts.MarginEffectTopName}{Top.GetValue(0, 1, 30):F0}px, {Texts.MarginEffectBottomName}{Bottom.GetValue(0, 1, 30):F0}px, {Texts.MarginEffectLeftName}{Left.GetValue(0, 1, 30):F0}px, {Texts.MarginEffectRightName}{Right.GetValue(0, 1, 30):F0}px";

        /// <summary>
        /// Emits one block with the four sides in F0 format, in the order top, bottom, left, right.
        /// The block ends with a fill flag that is always written as 0. The output's FPS goes to
        /// each ToExoString call.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var frame = exoOutputDescription.VideoInfo.FPS;
            yield return $"_name=領域拡張\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"上={Top.ToExoString(keyFrameIndex, "F0", frame)}\r\n" +
                $"下={Bottom.ToExoString(keyFrameIndex, "F0", frame)}\r\n" +
                $"左={Left.ToExoString(keyFrameIndex, "F0", frame)}\r\n" +
                $"右={Right.ToExoString(keyFrameIndex, "F0", frame)}\r\n" +
                $"塗りつぶし=0\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new VideoEffects.MarginEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Top, Bottom, Left, Right];

        /// <summary>
        /// Top and Bottom use Order 100 and Left and Right use Order 110. All four sliders span 0
        /// to 100 px, while each Animation is built with 0 and 100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.MarginEffectTopName), Description = nameof(Texts.MarginEffectTopDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Top { get; } = new Animation(0, 0, 100000);



        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.MarginEffectBottomName), Description = nameof(Texts.MarginEffectBottomDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Bottom { get; } = new Animation(0, 0, 100000);



        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.MarginEffectLeftName), Description = nameof(Texts.MarginEffectLeftDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Left { get; } = new Animation(0, 0, 100000);



        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.MarginEffectRightName), Description = nameof(Texts.MarginEffectRightDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Right { get; } = new Animation(0, 0, 100000);
    }
}
