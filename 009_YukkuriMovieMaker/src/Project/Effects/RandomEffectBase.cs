/*
 * Gives derived effects a shared animatable Span setting, in seconds, and a helper that assembles
 * their exo block around it.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    abstract class RandomEffectBase : VideoEffectBase
    {
        [Display(GroupName = nameof(Texts.RandomGroupName),
            Name = nameof(Texts.RandomEffectBaseSpanName),
            Description = nameof(Texts.RandomEffectBaseSpanDesc),
            Order = 100,
            ResourceType = typeof(Texts))]
        [AnimationSlider("F2", nameof(Texts.SecUnit), 0, 0.25, ResourceType = typeof(Texts))]
        public Animation Span { get; } = new Animation(0.13, 0, 100000);

        protected string GetExoFilter(int keyFrameIndex, string name, int fps, params string[] param)
        {
            var filter = $"""
_name=アニメーション効果
_disable={(IsEnabled ? 0 : 1)}
track0={Span.ToExoString(keyFrameIndex, "F2", fps)}

""";
            for (int i = 0; i < param.Length; i++)
            {
                // Each track line is ended with an explicit \r\n, so the next line starts on its
                // own row.
                filter += $"track{i + 1}={param[i]}\r\n";
            }
            filter += $"""
name={name}@YMM4
param=

""";
            return filter;
        }

        /// <summary>
        /// Returns just Span, the one animation declared here.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Span];
    }
}
