/*
 * Defines a random-zoom video effect with an overall Zoom percentage and per-axis ZoomX and ZoomY
 * factors, on top of RandomEffectBase. The label combines them into effective per-axis
 * percentages. The exo filter passes all three raw values through the inherited GetExoFilter.
 * CreateVideoEffect gives this instance to Player.Video.Effects.RandomZoomEffect. GetAnimatables
 * appends the three animations to the base list.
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
    [VideoEffect(nameof(Texts.RandomZoomEffectName), ["YMM4Key_EffectCategoryAnimationName"], ["random zoom"], true, true, ResourceType = typeof(Texts))]
    internal class RandomZoomEffect : RandomEffectBase
    {
        /// <summary>
        /// Each axis is shown as axis × Zoom / 100, rounded to whole percent. With the defaults,
        /// ZoomX = 100 and Zoom = 0 give 100 × 0 / 100 = 0%. With Zoom = 50 and ZoomY = 200, Y
        /// shows 200 × 50 / 100 = 100%.
        /// </summary>
        public override string Label => $"{Texts.RandomZoomEffectName} X{ZoomX.GetValue(0, 1, 30) * Zoom.GetValue(0, 1, 30) / 100:F0}%, Y{ZoomY.GetValue(0, 1, 30) * Zoom.GetValue(0, 1, 30) / 100:F0}%";

        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomZoomEffectZoomName), Description = nameof(Texts.RandomZoomEffectZoomDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 500)]
        public Animation Zoom { get; } = new Animation(0, 0, 800);

        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomZoomEffectZoomXName), Description = nameof(Texts.RandomZoomEffectZoomXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 500)]
        public Animation ZoomX { get; } = new Animation(100, 0, 800);

        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomZoomEffectZoomYName), Description = nameof(Texts.RandomZoomEffectZoomYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 500)]
        public Animation ZoomY { get; } = new Animation(100, 0, 800);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The values go in Zoom, ZoomX, ZoomY order, each with one decimal place.
            yield return GetExoFilter(keyFrameIndex, "ランダム拡大縮小", fps,
                Zoom.ToExoString(keyFrameIndex, "F1", fps),
                ZoomX.ToExoString(keyFrameIndex, "F1", fps),
                ZoomY.ToExoString(keyFrameIndex, "F1", fps));
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RandomZoomEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => base.GetAnimatables().Concat([Zoom, ZoomX, ZoomY]);
    }
}
