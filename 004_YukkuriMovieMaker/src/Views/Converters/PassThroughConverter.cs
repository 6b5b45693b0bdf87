/*
 * Identity converter: both directions hand the value back unchanged, and ProvideValue returns the
 * instance so it can be used inline as a markup extension in XAML.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace YukkuriMovieMaker.Views.Converters
{
    public class PassThroughConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
