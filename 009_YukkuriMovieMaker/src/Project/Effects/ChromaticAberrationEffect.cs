/*
 * Holds a single animated Strength setting for a chromatic aberration video effect.
 * CreateVideoEffect passes it, with the graphics devices, to the ChromaticAberration processor.
 * For exo export it writes one animation-effect block whose only track is Strength, followed by an
 * empty param line.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("ChromaticAberrationEffectName", [VideoEffectCategories.Filtering], ["Chromatic Aberration", "chroma aberration"], ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class ChromaticAberrationEffect : VideoEffectBase
    {
        public override string Label => Texts.ChromaticAberrationEffectName;

        [Display(GroupName = nameof(Texts.ChromaticAberrationEffectName), Name = nameof(Texts.ChromaticAberrationEffectStrengthName), Description = nameof(Texts.ChromaticAberrationEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 5)]
        public Animation Strength { get; } = new Animation(1, 0, 100);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Strength is written per keyframe index as two-decimal text at the export frame rate.
            // No other setting exists, so param stays empty.
            yield return $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={Strength.ToExoString(keyFrameIndex, "F2", fps)}
                name=色収差@YMM4-未実装
                param=
                
                """;
            //出力的にTexts.ChromaticAberrationEffectNameの位置の展開が適切ではない為、exo出力の安定化として未実装エフェクトに変更しています。
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new ChromaticAberration(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Strength is the only Animation, so it is the only value reported for animation
            // handling.
            return [Strength];
        }
    }
}
