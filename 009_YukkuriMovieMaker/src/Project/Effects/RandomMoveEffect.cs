/*
 * Defines a random-move video effect with three Animation offsets, X, Y and Z, on top of
 * RandomEffectBase. The instance serves three consumers. The editor label reads X, Y and the
 * inherited Span. CreateExoVideoFilters passes all three offsets to the inherited GetExoFilter.
 * CreateVideoEffect hands this same object to Player.Video.Effects.RandomMoveEffect, which
 * therefore sees later edits to it. GetAnimatables appends X, Y and Z to the base list, so they
 * are included with the inherited animated values.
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
    [VideoEffect(nameof(Texts.RandomMoveEffectName), ["YMM4Key_EffectCategoryAnimationName"], ["random move", "震え", "X", "Y", "描画位置", "座標"], true, true, ResourceType = typeof(Texts))]
    internal class RandomMoveEffect : RandomEffectBase
    {
        /// <summary>
        /// Every value is read with the same fixed arguments (0, 1, 30) and rounded to whole
        /// pixels, so the label does not follow the playhead. Z is left out of the label.
        /// </summary>
        public override string Label => $"{Texts.RandomMoveEffectName} X{X.GetValue(0, 1, 30):F0}px, Y{Y.GetValue(0, 1, 30):F0}px, {Span.GetValue(0, 1, 30):F2}秒";

        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomMoveEffectXName), Description = nameof(Texts.RandomMoveEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation X { get; } = new Animation(100, 0, 100000);

        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomMoveEffectYName), Description = nameof(Texts.RandomMoveEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation Y { get; } = new Animation(100, 0, 100000);

        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomMoveEffectZName), Description = nameof(Texts.RandomMoveEffectZDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation Z { get; } = new Animation(0, 0, 100000);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The frame rate is read once and passed both to GetExoFilter and to each ToExoString
            // call, so all tracks are written against the same fps.
            var fps = exoOutputDescription.VideoInfo.FPS;
            yield return GetExoFilter(keyFrameIndex, "ランダム移動", fps,
                X.ToExoString(keyFrameIndex, "F2", fps),
                Y.ToExoString(keyFrameIndex, "F2", fps),
                Z.ToExoString(keyFrameIndex, "F2", fps));
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RandomMoveEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => base.GetAnimatables().Concat([X, Y, Z]);
    }
}
