/*
 * Editor visibility attribute for line shapes. It binds to a LineShapeParameter's LineJoin and
 * shows the annotated property only when the join is Miter or MiterOrBevel; for every other value
 * it collapses the property.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.ItemEditor;

namespace YukkuriMovieMaker.Shape
{
    class MiterVisibilityAttribute : Attribute, ICustomVisibilityAttribute
    {
        public Binding GetBinding(object item)
        {

            // The binding source is the parameter itself, so a change to LineJoin updates
            // visibility through the converter.
            if (item is LineShapeParameter parameter)
            {
                return new Binding(nameof(parameter.LineJoin))
                {
                    Source = parameter,
                    Converter = new MiterToCollapsedConverter(),
                };
            }
            // Any item other than a LineShapeParameter throws ArgumentException.
            throw new ArgumentException("parameter");
        }

        class MiterToCollapsedConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Null or non-enum values also fall through to Collapsed.
                if (value is LineShapeLineJoin lineJoin && (lineJoin == LineShapeLineJoin.Miter || lineJoin == LineShapeLineJoin.MiterOrBevel))
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Converting back throws, so the binding can only carry values from LineJoin to
                // visibility.
                throw new NotImplementedException();
            }
        }
    }
}
