/*
 * WPF value converter that maps a PropertyEditorSize onto the matching ResponsiveGrid.Size, one
 * way only. It also serves as its own markup extension, so it can be used inline in XAML.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using YukkuriMovieMaker.Commons;

namespace  YukkuriMovieMaker.Controls
{
    public class PropertyEditorSizeToResponsiveGridSizeConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Any input that is not a PropertyEditorSize, including null, yields UnsetValue so the
            // binding falls back. An enum value outside the three known ones throws.
            return value is PropertyEditorSize size
                ? size switch
                {
                    PropertyEditorSize.Normal => ResponsiveGrid.Size.Normal,
                    PropertyEditorSize.FullWidth => ResponsiveGrid.Size.Full,
                    PropertyEditorSize.Half => ResponsiveGrid.Size.Half,
                    _ => throw new NotImplementedException(),
                }
                : DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returning the instance itself lets XAML use the converter inline without declaring it as
        /// a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
