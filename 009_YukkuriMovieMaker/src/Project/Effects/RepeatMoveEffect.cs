/*
 * Defines a repeating-move video effect that adds X, Y and Z offset animations to
 * RepeatEffectBase's Span, easing and centering settings. CreateExoVideoFilters hands the offsets
 * to the base GetExoFilter under the name "反復移動". CreateVideoEffect gives this instance to
 * Player.Video.Effects.RepeatMoveEffect. GetAnimatables appends X, Y and Z after the base's Span.
 * The label shows X, Y and Span read with the fixed arguments (0, 1, 30).
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.RepeatMoveEffectName), ["YMM4Key_EffectCategoryAnimationName"], ["ジャンプ", "跳ねる", "浮遊", "jump", "bound", "bounce", "float", "X", "Y", "描画位置", "座標"], false, true, ResourceType = typeof(Texts))]
    internal class RepeatMoveEffect : RepeatEffectBase
    {
        public override string Label => $"{Texts.RepeatMoveEffectName} X{X.GetValue(0, 1, 30):F0}px, Y{Y.GetValue(0, 1, 30):F0}px, {Span.GetValue(0, 1, 30):F2}秒";

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatMoveEffectXName), Description = nameof(Texts.RepeatMoveEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatMoveEffectYName), Description = nameof(Texts.RepeatMoveEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(-100, -100000, 100000);

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatMoveEffectZName), Description = nameof(Texts.RepeatMoveEffectZDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Z { get; } = new Animation(0, -100000, 100000);

        protected override IEnumerable<IAnimatable> GetAnimatables() => base.GetAnimatables().Concat([X, Y, Z]);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The base GetExoFilter reads fps from the description itself; fps is read here only
            // to format the three offsets.
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The offsets land in track1 (X), track2 (Y) and track3 (Z), after Span in track0.
            // Each is written with one decimal place.
            yield return GetExoFilter(keyFrameIndex, exoOutputDescription, "反復移動",
                X.ToExoString(keyFrameIndex, "F1", fps),
                Y.ToExoString(keyFrameIndex, "F1", fps),
                Z.ToExoString(keyFrameIndex, "F1", fps));
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RepeatMoveEffect(devices, this);
        }
    }
}
