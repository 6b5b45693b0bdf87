/*
 * Hides a property row unless the line's dash style is neither Solid nor Dash, by binding the
 * row's visibility to the LineShapeParameter's DashStyle through a one-way converter.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.ItemEditor;

namespace YukkuriMovieMaker.Shape
{
    class DotVisibilityAttribute : Attribute, ICustomVisibilityAttribute
    {
        public Binding? GetBinding(object item)
        {
            if (item is LineShapeParameter parameter)
            {
                return new Binding(nameof(LineShapeParameter.DashStyle))
                {
                    Source = parameter,
                    Converter = new DotToCollapsedConverter()
                };
            }
            else
            {
                // Any item that is not a LineShapeParameter throws ArgumentException.
                throw new ArgumentException(nameof(parameter));
            }
        }

        class DotToCollapsedConverter : IValueConverter
        {
            public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
            {
                // The row is Visible only for styles other than Solid and Dash. A null value, or
                // one that is not a LineShapeDashStyle, collapses it.
                return value is LineShapeDashStyle style && style != LineShapeDashStyle.Solid && style != LineShapeDashStyle.Dash ? Visibility.Visible : Visibility.Collapsed;
            }

            public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotImplementedException();
        }
    }
}
