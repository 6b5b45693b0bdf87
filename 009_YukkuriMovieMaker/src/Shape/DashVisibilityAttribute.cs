/*
 * Hides a property row unless the line's dash style is something other than Solid, by binding the
 * row's visibility to the parameter's DashStyle through a one-way converter.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using YukkuriMovieMaker.ItemEditor;

namespace YukkuriMovieMaker.Shape
{
    class DashVisibilityAttribute : Attribute, ICustomVisibilityAttribute
    {
        public Binding? GetBinding(object item)
        {
            if (item is LineShapeParameter parameter)
            {
                return new Binding(nameof(LineShapeParameter.DashStyle))
                {
                    Source = parameter,
                    Converter = new SolidToCollapsedConverter()
                };
            }
            else
            {
                // Only LineShapeParameter items are supported; any other item throws
                // ArgumentException.
                throw new ArgumentException(nameof(parameter));
            }
        }

        class SolidToCollapsedConverter : IValueConverter
        {
            public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
            {
                // A null value, or one that is not a LineShapeDashStyle, also yields Collapsed.
                return value is LineShapeDashStyle style && style != LineShapeDashStyle.Solid ? Visibility.Visible : Visibility.Collapsed;
            }

            /// <summary>
            /// The binding is one-way, so converting back throws.
            /// </summary>
            public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotImplementedException();
        }
    }
}
