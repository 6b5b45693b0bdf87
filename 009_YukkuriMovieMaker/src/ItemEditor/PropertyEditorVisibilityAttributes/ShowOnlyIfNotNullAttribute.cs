/*
 * Makes a property editor visible only while a named property of the edited item holds a value.
 * GetBinding binds to that property on the item, and the nested converter turns a missing value
 * into Collapsed.
 */
using System.Windows;
using System.Windows.Data;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditorVisibilityAttributes;

/// <summary>
/// 指定したプロパティがnullでない場合のみ表示
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
class ShowOnlyIfNotNullAttribute(string propertyName) : Attribute, ICustomVisibilityAttribute
{
    /// <summary>
    /// Shows the editor only while the named property of the item holds a value.
    /// </summary>
    public Binding GetBinding(object item)
    {
        return new Binding(propertyName)
        {
            Converter = new NotNullToVisibilityConverter(),
            Source = item
        };
    }

    class NotNullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // UnsetValue arrives when the binding cannot resolve the path, for example when the
            // item has no property of that name. That case collapses the editor just as null does.
            return value is null || value == DependencyProperty.UnsetValue ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
