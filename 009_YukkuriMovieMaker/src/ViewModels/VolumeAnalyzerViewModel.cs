using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// Holds the fixed position and size of one marked over-range stretch; all values are set once
    /// and never change.
    /// </summary>
    class VolumeAnalyzerPeakOverRangeViewModel : Bindable
    {
        public VolumeAnalyzerPeakOverRangeViewModel(double x, double width, double height)
        {
            X = x;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Width { get; }
        public double Height { get; }
    }
}
