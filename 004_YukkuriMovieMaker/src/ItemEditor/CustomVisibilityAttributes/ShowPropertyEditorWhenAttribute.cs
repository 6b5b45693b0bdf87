using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace YukkuriMovieMaker.ItemEditor.CustomVisibilityAttributes;

/// <summary>
/// Shows a property's editor only while another property of the same owner equals the given
/// value (an enum member, a bool...); any other value collapses it.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ShowPropertyEditorWhenAttribute(string propertyName, object value) : Attribute, ICustomVisibilityAttribute
{
    public string PropertyName { get; } = propertyName;
    public object Value { get; } = value;

    public Binding GetBinding(object item) => new(PropertyName) { Source = item, Converter = new EqualsToVisibilityConverter(Value) };

    sealed class EqualsToVisibilityConverter(object target) : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, target) ? Visibility.Visible : Visibility.Collapsed;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
