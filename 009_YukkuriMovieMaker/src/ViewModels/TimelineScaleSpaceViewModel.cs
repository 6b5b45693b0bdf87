/*
 * Bindable rectangle with a frame number for the timeline scale; unlike the layer row, its setters
 * are public, so owning code places it, and each change notifies bindings through Set.
 */
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.ViewModels
{
    public class TimelineScaleSpaceViewModel : Bindable, IFastCanvasItemsControlViewModel
    {
        public double Left { get => left; set => Set(ref left, value); }
        private double left;

        public double Top { get => top; set => Set(ref top, value); }
        private double top;

        public double Width { get => width; set => Set(ref width, value); }
        private double width;

        public double Height { get => height; set => Set(ref height, value); }
        private double height;

        public int Frame { get => frame; set => Set(ref frame, value); }
        private int frame;
    }
}
