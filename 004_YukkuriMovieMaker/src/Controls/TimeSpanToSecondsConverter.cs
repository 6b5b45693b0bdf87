/*
 * Converts a TimeSpan to its total seconds as a double and back, for the seconds slider: 1.5 pairs
 * with 00:00:01.5. Any other value type gives UnsetValue.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace YukkuriMovieMaker.Controls
{
    internal class TimeSpanToSecondsConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan time)
            {
                return time.TotalSeconds;
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double totalSeconds)
            {
                // Seconds outside the TimeSpan range make FromSeconds throw OverflowException.
                return TimeSpan.FromSeconds(totalSeconds);
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
        }
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
