/*
 * Holds the settings of a checkered brush: two colors and an animated size, each tagged with
 * localized display text and an editor attribute. CreateBrush passes the graphics devices and this
 * parameter object to a new CheckeredBrushSource, and GetAnimatables reports Size after the base
 * entries.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Brush;

namespace YukkuriMovieMaker.Brush
{
    internal class CheckeredBrushParameter : DrawingBrushParameterBase
    {
        [Display(Name = "CheckeredBrushParameterColor1Name", Description = "CheckeredBrushParameterColor1Desc", ResourceType = typeof(Resources.Localization.Texts))]
        [ColorPicker]
        public System.Windows.Media.Color Color1 { get => color1; set => Set(ref color1, value); }

        [Display(Name = "CheckeredBrushParameterColor2Name", Description = "CheckeredBrushParameterColor2Desc", ResourceType = typeof(Resources.Localization.Texts))]
        [ColorPicker]
        public System.Windows.Media.Color Color2 { get => color2; set => Set(ref color2, value); }

        [Display(Name = "CheckeredBrushParameterSizeName", Description = "CheckeredBrushParameterSizeDesc", ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F0", "px", 0, 250)]
        public Animation Size { get; } = new Animation(100, 1, 8192, 0);
        /// <summary>
        /// Defaults make a white-and-black checkerboard.
        /// </summary>
        System.Windows.Media.Color color1 = System.Windows.Media.Colors.White;
        System.Windows.Media.Color color2 = System.Windows.Media.Colors.Black;

        public override IBrushSource CreateBrush(Commons.IGraphicsDevicesAndContext devices)
        {
            return new CheckeredBrushSource(devices, this);
        }

        protected override System.Collections.Generic.IEnumerable<Commons.IAnimatable> GetAnimatables()
        {
            // The spread keeps every base animatable first and appends Size last.
            return [.. base.GetAnimatables(), Size];
        }
    }
}
