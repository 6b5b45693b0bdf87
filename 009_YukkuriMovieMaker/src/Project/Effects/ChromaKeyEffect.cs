/*
 * Keeps the settings of a superseded chroma key effect: a key Color, an animated Tolerance
 * percentage, and Feather and IsInvert toggles. CreateVideoEffect hands the devices and this
 * object to the player-side processor. CreateVideoEffect's counterpart for export,
 * CreateExoVideoFilters, turns the color into byte-swapped YUV values and the tolerance into
 * AviUtl ranges.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.ChromaKeyEffectName), [VideoEffectCategories.Composition], ["chromakey"], false, true, ResourceType = typeof(Texts))]
    [Obsolete("Use ChromaKeyEffect2")]
    public class ChromaKeyEffect : VideoEffectBase
    {
        /// <summary>
        /// Shows the key color as six uppercase hex digits; pure blue prints as #0000FF.
        /// </summary>
        public override string Label => $"{Texts.ChromaKeyEffectName} #{Color.R:X2}{Color.G:X2}{Color.B:X2}";

        /// <summary>
        /// Names Label in Set because the label prints this color.
        /// </summary>
        [Display(GroupName = nameof(Texts.ChromaKeyGroupName), Name = nameof(Texts.ChromaKeyEffectColorName), Description = nameof(Texts.ChromaKeyEffectColorDesc), Order = 100, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color Color { get => color; set => Set(ref color, value, nameof(Label)); }
        Color color = Colors.White;

        [Display(GroupName = nameof(Texts.ChromaKeyGroupName), Name = nameof(Texts.ChromaKeyEffectToleranceName), Description = nameof(Texts.ChromaKeyEffectToleranceDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Tolerance { get; } = new Animation(10, 0, 100, 0);

        [Display(GroupName = nameof(Texts.ChromaKeyGroupName), Name = nameof(Texts.ChromaKeyEffectFeatherName), Description = nameof(Texts.ChromaKeyEffectFeatherDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Feather { get => feather; set => Set(ref feather, value); }
        bool feather = false;

        [Display(GroupName = nameof(Texts.ChromaKeyGroupName), Name = nameof(Texts.ChromaKeyEffectInvertName), Description = nameof(Texts.ChromaKeyEffectInvertDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsInvert { get => isInvert; set => Set(ref isInvert, value); }
        bool isInvert = false;

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.ChromaKeyEffect(devices, this);
        }

        /// <summary>
        /// Only Tolerance is animated; Color and the toggles are plain fields.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Tolerance];

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // Converts RGB to luma and chroma with the BT.601 coefficients, scales full intensity
            // 255 to 4096, and truncates toward zero into a short. For pure blue (0, 0, 255): Y =
            // 0.114 × 4096 ≈ 466.9 → 466, U = 0.5 × 4096 = 2048, and V = -0.081312 × 4096 ≈
            // -333.05 → -333.
            var colorY = (short)(((0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255) * 4096);
            var colorU = (short)(((-0.168736 * color.R + -0.331264 * color.G + 0.5 * color.B) / 255) * 4096);
            var colorV = (short)(((0.5 * color.R + -0.418688 * color.G + -0.081312 * color.B) / 255) * 4096);

            // Formatting a short with x4 always gives four hex digits, with negatives in 16-bit
            // two's complement: 466 → 01d2, 2048 → 0800, -333 → feb3.
            var colorYHex4 = colorY.ToString("x4");
            var colorUHex4 = colorU.ToString("x4");
            var colorVHex4 = colorV.ToString("x4");

            int fps = exoOutputDescription.VideoInfo.FPS;

            // Both range entries use Tolerance rescaled from 0–100 % to 0–256, so the default 10
            // becomes 25.6 before F0 formatting. Feather becomes 2 when on and 0 when off. The
            // three color parts are concatenated after byte swapping, so pure blue gives
            // color_yc=d2010008b3fe.
            yield return
$$"""
_name=クロマキー
_disable={{(IsEnabled ? 0 : 1)}}
色相範囲={{Tolerance.ToExoString(keyFrameIndex, "F0", fps, number => number / 100 * 256)}}
彩度範囲={{Tolerance.ToExoString(keyFrameIndex, "F0", fps, number => number / 100 * 256)}}
境界補正={{(Feather ? 2 : 0)}}
色彩補正=0
透過補正=0
color_yc={{SwapHexBytes(colorYHex4)}}{{SwapHexBytes(colorUHex4)}}{{SwapHexBytes(colorVHex4)}}
status=1

""";
        }

        /// <summary>
        /// Swaps the two bytes of a four-digit hex string so the low byte comes first, for example
        /// 01d2 → d201; the input needs at least four characters.
        /// </summary>
        internal static string SwapHexBytes(string hex4) => hex4.Substring(2, 2) + hex4.Substring(0, 2);
    }
}
