/*
 * Maps a property editor size setting to the matching ResponsiveGrid.Size for one-way WPF
 * bindings. Because ProvideValue returns the converter itself, it can be written directly as a
 * markup extension in XAML without a separate resource.
 */
using System.Windows.Data;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class PropertyEditorSizeToResponsiveGridSizeConverter : System.Windows.Markup.MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is PropertyEditorSize size)
            {
                return size switch
                {
                    PropertyEditorSize.Normal => ResponsiveGrid.Size.Normal,
                    PropertyEditorSize.Full => ResponsiveGrid.Size.Full,
                    PropertyEditorSize.Half => ResponsiveGrid.Size.Half,
                    _ => throw new NotImplementedException()
                };
            }
            else
            {
                // Input that is not a PropertyEditorSize yields UnsetValue, so the binding uses
                // its fallback or the target property's default value.
                return System.Windows.DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
