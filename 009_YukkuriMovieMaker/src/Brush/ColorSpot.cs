using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.Brush
{
    /// <summary>
    /// One coloured spot of the colour-spot gradient: its colour, its animated position (in the
    /// brush's coordinate mode, which the brush parameter keeps in sync) and whether the editor
    /// has it selected.
    /// </summary>
    public class ColorSpot : Animatable
    {
        [ColorPicker]
        public Color Color { get => color; set => Set(ref color, value); }
        Color color = Colors.White;

        public Animation X { get; } = new Animation(0, -100000, 100000);
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        public CoordinateMode CoordinateMode { get => coordinateMode; set => Set(ref coordinateMode, value); }
        CoordinateMode coordinateMode = CoordinateMode.Relative;

        /// <summary>Editor selection; saved with the spot so the selection survives undo.</summary>
        public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }
        bool isSelected;

        public ColorSpot() { }

        public ColorSpot(Color color, double x, double y)
        {
            this.color = color;
            X.Values[0].Value = x;
            Y.Values[0].Value = y;
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y];
    }
}
