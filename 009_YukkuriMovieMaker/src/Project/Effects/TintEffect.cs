/*
 * Tints video with one fixed color. Color is the only setting and is not animated, so
 * GetAnimatables returns an empty list; the player-side TintEffect receives this instance with the
 * graphics devices. The exo block carries the color as six hex digits, and the attribute marks the
 * effect as not AviUtl-supported.
 */
using System.Windows.Media;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.TintEffectName), [VideoEffectCategories.Filtering], ["tint"], isAviUtlSupported: false, isEffectItemSupported: true, ResourceType = typeof(Texts))]
    public class TintEffect : VideoEffectBase
    {
        /// <summary>
        /// Shows the color as #RRGGBB with alpha left out; the default white gives #FFFFFF.
        /// </summary>
        public override string Label => $"{Texts.TintEffectName} #{Color.R:X2}{Color.G:X2}{Color.B:X2}";

        [Display(GroupName = nameof(Texts.TintEffectName), Name = nameof(Texts.TintEffectColorName), Description = nameof(Texts.TintEffectColorDesc), Order = 100, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color Color
        {
            get => color;
            // Passes Label's name along with Color's, so the label text built from the color is
            // reported as changed too.
            set => Set(ref color, value, nameof(Color), nameof(Label));
        }
        Color color = Colors.White;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The param line writes red, green and blue as two uppercase hex digits each, without
            // alpha.
            yield return $$"""
                _name=アニメーション効果
                _disable={{(IsEnabled ? 0 : 1)}}
                name=色味調整@YMM4-未実装
                param=local color={{Color.R:X2}}{{Color.G:X2}}{{Color.B:X2}};

                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.TintEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}
