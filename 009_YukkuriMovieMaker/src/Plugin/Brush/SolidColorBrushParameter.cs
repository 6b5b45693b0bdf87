/*
 * Describes a single-colour brush: one colour property, white by default, which goes to
 * SolidColorBrushSource when a brush is built.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Brush
{
    public class SolidColorBrushParameter : BrushParameterBase
    {
        Color color = Colors.White;

        [Display(Name = nameof(Texts.SolidColorBrushParameterColorName), Description = nameof(Texts.SolidColorBrushParameterColorDesc), ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color Color { get => color; set => Set(ref color, value); }

        public override IBrushSource CreateBrush(IGraphicsDevicesAndContext devices)
        {
            return new SolidColorBrushSource(devices, this);
        }

        /// <summary>
        /// Returns an empty collection, so this parameter reports no animatable values and its
        /// colour stays a plain fixed value.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}
