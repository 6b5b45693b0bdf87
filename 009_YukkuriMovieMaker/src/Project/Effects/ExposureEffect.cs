/*
 * Defines an exposure video effect driven by one animated percentage, clamped to -200..200.
 * Rendering goes to a player-side processor of the same name that receives this object. Exo export
 * writes the value as track0 of an animation-effect block.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("ExposureEffectName", ["YMM4Key_EffectCategoryFilteringName"], ["exposure"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    public class ExposureEffect : VideoEffectBase
    {
        /// <summary>
        /// The label evaluates the value with GetValue(0, 1, 30) and rounds it with F0, so 12.4
        /// shows as 12%.
        /// </summary>
        public override string Label => $"{Texts.ExposureEffectName} {Value.GetValue(0, 1, 30):F0}%";

        [Display(GroupName = nameof(Texts.ExposureEffectName), Name = nameof(Texts.ExposureEffectValueName), Description = nameof(Texts.ExposureEffectValueDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -200, 200)]
        public Animation Value { get; } = new Animation(0, -200, 200);

        /// <summary>
        /// Exports one block with Value at two decimals and the export fps, and an empty param
        /// line; keyFrameIndex selects which key frame segment is written.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Value.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=露光調整@YMM4-未実装\r\n" +
                $"param=\r\n";
        }
        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.ExposureEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Value];
    }
}
