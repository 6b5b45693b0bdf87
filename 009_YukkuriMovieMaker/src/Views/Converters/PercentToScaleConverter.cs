/*
 * Converts in both directions by dividing or multiplying by 100, e.g. 150 to 1.5 and back. Any
 * value that is not a double gives UnsetValue, so the binding uses its fallback.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace YukkuriMovieMaker.Views.Converters
{
    /// <summary>
    /// Turns a percentage (100 = actual size) into a scale factor (1.0), and back.
    /// </summary>
    internal class PercentToScaleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double percent ? percent / 100d : DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double scale ? scale * 100d : DependencyProperty.UnsetValue;
        }
    }
}
