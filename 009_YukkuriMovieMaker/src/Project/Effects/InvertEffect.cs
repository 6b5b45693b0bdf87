/*
 * Inverts an item's colors and has no settings, so there is nothing to animate and the preview
 * processor is built from the devices alone. Exo export writes one fixed filter.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.InvertEffectName), [VideoEffectCategories.Filtering], ["color inversion","invert"], true, true, ResourceType = typeof(Texts))]
    internal class InvertEffect : VideoEffectBase
    {
        public override string Label => Texts.InvertEffectName;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, Exo.ExoOutputDescription exoOutputDescription)
        {
            // Only brightness and hue inversion are switched on; both flips and alpha inversion
            // stay off, and _disable follows IsEnabled.
            yield return
                $"_name=反転\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"上下反転=0\r\n" +
                $"左右反転=0\r\n" +
                $"輝度反転=1\r\n" +
                $"色相反転=1\r\n" +
                $"透明度反転=0\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InvertEffect(devices);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}
