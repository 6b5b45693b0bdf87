/*
 * Shows a property editor only while the edited item's IsComposite property is true. It does this
 * by supplying a binding to that property whose converter maps true to Visible and every other
 * value to Collapsed.
 */
using System.Windows;
using System.Windows.Data;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditorVisibilityAttributes;

/// <summary>
/// グループ化編集されている場合のみ表示
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
class ShowOnlyGroupItemCompositeAttribute : Attribute, ICustomVisibilityAttribute
{
    public Binding GetBinding(object item)
    {
        return new Binding("IsComposite")
        {
            Converter = new BoolToVisibilityConverter(),
            Source = item
        };
    }

    class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed bool true counts as visible; null, false and any other value give
            // Collapsed.
            var visible = value is true;

            return visible ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
