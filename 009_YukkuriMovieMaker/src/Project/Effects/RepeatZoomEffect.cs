/*
 * Defines a repeating zoom effect on RepeatEffectBase with an overall Zoom percentage and separate
 * X and Y percentages. The three values are appended after the base animatables and sent to exo
 * through GetExoFilter. The label combines them into effective per-axis percentages. Rendering
 * goes to a player-side processor built from this instance.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("RepeatZoomEffectName", [VideoEffectCategories.Animation], ["浮遊", "zoom", "float"],
        ResourceType = typeof(Texts))]
    class RepeatZoomEffect : RepeatEffectBase
    {
        /// <summary>
        /// The effective axis scale is Zoom × axis / 100, sampled once with the fixed arguments 0,
        /// 1, 30. With the defaults, X is 90 × 100 / 100 = 90, so the label reads X90%, Y90%. The
        /// seconds suffix comes from Texts.Sec.
        /// </summary>
        public override string Label => $"{Texts.RepeatZoomEffectName} " +
            $"X{Zoom.GetValue(0, 1, 30) * ZoomX.GetValue(0, 1, 30) / 100:F0}%, " +
            $"Y{Zoom.GetValue(0, 1, 30) * ZoomY.GetValue(0, 1, 30) / 100:F0}%, {Span.GetValue(0, 1, 30):F2}{Texts.Sec}";

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // Zoom, ZoomX, ZoomY are passed raw in that order with one decimal. The multiplication
            // is only done for the label.
            yield return GetExoFilter(keyFrameIndex, exoOutputDescription, "反復拡大縮小", [
                Zoom.ToExoString(keyFrameIndex, "F1", fps),
                ZoomX.ToExoString(keyFrameIndex, "F1", fps),
                ZoomY.ToExoString(keyFrameIndex, "F1", fps),
            ]);
        }

        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RepeatZoomEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [.. base.GetAnimatables(), Zoom, ZoomX, ZoomY];

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatZoomEffectZoomName), Description = nameof(Texts.RepeatZoomEffectZoomDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 500)]
        public Animation Zoom { get; } = new Animation(90, 0, 100000, 0);

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatZoomEffectZoomXName), Description = nameof(Texts.RepeatZoomEffectZoomXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 500)]
        public Animation ZoomX { get; } = new Animation(100, 0, 100000, 0);

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatZoomEffectZoomYName), Description = nameof(Texts.RepeatZoomEffectZoomYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 500)]
        public Animation ZoomY { get; } = new Animation(100, 0, 100000, 0);
    }
}
