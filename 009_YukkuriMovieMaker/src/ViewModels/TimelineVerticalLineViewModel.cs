/*
 * Holds the left, top, height and sub-line flag of one vertical timeline line placed on a canvas
 * items control, with a fixed width of 1 and an opacity derived from the flag.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.ViewModels
{
    public class TimelineVerticalLineViewModel : Bindable, IFastCanvasItemsControlViewModel
    {
        double left;
        double top;
        double height;
        bool isSubLine;

        public bool IsSubLine
        {
            get => isSubLine;
            // Opacity is named alongside IsSubLine because it is computed from isSubLine and has
            // no setter of its own.
            set => Set(ref isSubLine, value, nameof(IsSubLine), nameof(Opacity));
        }

        public double Left
        {
            get => left;
            set => Set(ref left, value);
        }
        public double Top
        {
            get => top;
            set => Set(ref top, value);
        }
        public double Width
        {
            get => 1;
        }
        public double Height
        {
            get => height;
            set => Set(ref height, value);
        }

        public double Opacity => isSubLine ? 0.4 : 0.8;
    }
}
