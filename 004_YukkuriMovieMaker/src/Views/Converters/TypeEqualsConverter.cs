/*
 * Converter that tests whether a bound value's runtime type is exactly the Type given as the
 * converter parameter, usable inline as a markup extension.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace YukkuriMovieMaker.Views.Converters
{
    public class TypeEqualsConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is null)
            {
                return false;
            }
            // GetType gives the exact runtime type, so a value of a derived type, or a null value,
            // never matches a Type parameter.
            return value?.GetType() == (parameter as Type);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
