/*
 * Defines a random-opacity video effect with a single Opacity animation on top of
 * RandomEffectBase. The same instance feeds the editor label, one exo filter built by the
 * inherited GetExoFilter, and a Player.Video.Effects.RandomOpacityEffect processor. Opacity is
 * appended to the base's animatable list.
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
    [VideoEffect(nameof(Texts.RandomOpacityEffectName), ["YMM4Key_EffectCategoryAnimationName"], ["random opacity"], true, true, ResourceType = typeof(Texts))]
    internal class RandomOpacityEffect : RandomEffectBase
    {
        public override string Label => $"{Texts.RandomOpacityEffectName} {Opacity.GetValue(0, 1, 30):F0}%, {Span.GetValue(0, 1, 30):F2}秒";

        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomOpacityEffectOpacityName), Description = nameof(Texts.RandomOpacityEffectOpacityDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(0, 0, 100);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Opacity is written with one decimal place ("F1"), while the random-move effect
            // writes its offsets with "F2".
            yield return GetExoFilter(keyFrameIndex, "ランダム透過", fps, Opacity.ToExoString(keyFrameIndex, "F1", fps));
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RandomOpacityEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => base.GetAnimatables().Concat([Opacity]);
    }
}
