/*
 * Converts an int binding value to double and back, and as a markup extension returns itself so it
 * can be used inline in XAML. A value of any other type yields DependencyProperty.UnsetValue in
 * either direction.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace YukkuriMovieMaker.Views.Converters
{
    internal class IntToDoubleConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int v;
            if (value is int i)
            {
                v = i;
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
            return (double)v;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double v;
            if (value is double d)
            {
                v = d;
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
            // The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
            return (int)v;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
