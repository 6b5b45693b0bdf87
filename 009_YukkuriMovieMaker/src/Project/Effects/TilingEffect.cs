/*
 * Repeats the image a set number of times across and down. Two animated counts are the only
 * settings; they are written into an exo image-loop filter block, and CreateVideoEffect hands this
 * instance with the graphics devices to the player-side TilingEffect, which does the drawing.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.TilingEffectName), [VideoEffectCategories.Layout], ["tile", "repeat", "タイル", "繰り返し", "画像ループ"], isAviUtlSupported: true, isEffectItemSupported: true, ResourceType = typeof(Texts))]
    public class TilingEffect : VideoEffectBase
    {
        /// <summary>
        /// Evaluates X and Y at frame 0 of a one-frame, 30 fps timeline, so the label shows
        /// starting counts, "3x3" with defaults, not animated values.
        /// </summary>
        public override string Label => $"{Texts.TilingEffectName} {X.GetValue(0, 1, 30)}x{Y.GetValue(0, 1, 30)}";

        [Display(GroupName = nameof(Texts.TilingGroupName), Name = nameof(Texts.TilingEffectXName), Description = nameof(Texts.TilingEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 1, 10)]
        public Animation X { get; } = new Animation(3, 1, 100000);

        [Display(GroupName = nameof(Texts.TilingGroupName), Name = nameof(Texts.TilingEffectYName), Description = nameof(Texts.TilingEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 1, 10)]
        public Animation Y { get; } = new Animation(3, 1, 100000);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // Only the two counts come from settings; the remaining keys are written as fixed
            // zeros.
            yield return $$"""
                _name=画像ループ
                _disable={{(IsEnabled ? 0 : 1)}}
                横回数={{X.ToExoString(keyFrameIndex, "F0", fps)}}
                縦回数={{Y.ToExoString(keyFrameIndex, "F0", fps)}}
                速度X=0.0
                速度Y=0.0
                個別オブジェクト=0

                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.TilingEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y];
    }
}
