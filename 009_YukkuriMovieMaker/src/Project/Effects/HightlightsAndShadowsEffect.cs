/*
 * A video effect with two animated percentages, highlights and shadows, each limited to -100 to
 * 100 and starting at 0. Both values are registered as animatables and written as track0 and
 * track1 of a single exo filter entry. Rendering is delegated to a player-side processor that
 * receives this instance.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("HightlightsAndShadowsEffectName", ["YMM4Key_EffectCategoryFilteringName"], ["ハイライトとシャドー", "highlights and shadows", "highlight and shadow"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    public class HightlightsAndShadowsEffect : VideoEffectBase
    {
        /// <summary>
        /// Falls back to an empty string so the label is never null if the localized resource
        /// lookup returns null.
        /// </summary>
        public override string Label => Texts.HightlightsAndShadowsEffectName ?? "";

        [Display(GroupName = nameof(Texts.HightlightsAndShadowsEffectBrightnessCategoryName), Name = nameof(Texts.HightlightsAndShadowsEffectHighlightsName), Description = nameof(Texts.HightlightsAndShadowsEffectHighlightsDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation Highlights { get; } = new Animation(0, -100, 100);

        [Display(GroupName = nameof(Texts.HightlightsAndShadowsEffectBrightnessCategoryName), Name = nameof(Texts.HightlightsAndShadowsEffectShadowsName), Description = nameof(Texts.HightlightsAndShadowsEffectShadowsDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation Shadows { get; } = new Animation(0, -100, 100);

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Highlights, Shadows];

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The param line stays empty because both settings travel as animated tracks, so no
            // extra fixed values need to be carried.
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Highlights.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={Shadows.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=ハイライトとシャドー@YMM4-未実装\r\n" +
                $"param=\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The name is fully qualified because this class shares its simple name with the
            // processor type, and inside this namespace the short name would resolve to this
            // class.
            return new Player.Video.Effects.HightlightsAndShadowsEffect(devices, this);
        }
    }
}
