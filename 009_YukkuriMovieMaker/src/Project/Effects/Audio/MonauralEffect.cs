/*
 * Describes a mono-mixing effect with one animated left/right ratio. It hands itself to the
 * player-side MonauralEffect for playback and, unlike the other effects here, writes an AviUtl exo
 * filter section for export.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    /// <summary>
    /// モノラル化
    /// </summary>
    [AudioEffect("MonauralEffectName", ["AudioEffectCategoryName"], ["モノラル化", "Monaural"], true, ResourceType = typeof(Texts))]
    internal class MonauralEffect : AudioEffectBase
    {
        public override string Label => Texts.MonauralEffectName;

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.MonauralEffect(this, duration);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Because this is an iterator, it runs only when enumerated, so IsEnabled is read at
            // that point. LRRatio is scaled by ten for exo: 25% becomes 250, and the -100 to 100
            // range becomes -1000 to 1000.
            yield return $"""
                _name=モノラル化
                _disable={(IsEnabled ? 0 : 1)}
                イン={LRRatio.ToExoString(keyFrameIndex, "F0", fps, x => x * 10)}
                """;
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [LRRatio];

        [Display(GroupName = nameof(Texts.MonauralEffectName), Name = nameof(Texts.MonauralEffectLRRatioName), Description = nameof(Texts.MonauralEffectLRRatioDesc), Order = 105, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation LRRatio { get; } = new Animation(0, -100, 100);
    }
}
