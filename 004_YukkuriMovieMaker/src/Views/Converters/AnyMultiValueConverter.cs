/*
 * Multi-binding converter that is true when any bound value is a boxed true; as its own markup
 * extension it can be written inline in XAML.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace YukkuriMovieMaker.Views.Converters
{
    public class AnyMultiValueConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-bool values such as null are skipped: {false, null, true} gives true, and an
            // empty array gives false.
            return values.OfType<bool>().Any(v => v);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
