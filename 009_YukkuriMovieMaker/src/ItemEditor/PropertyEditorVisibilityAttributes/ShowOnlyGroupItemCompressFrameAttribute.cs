/*
 * Makes a property editor visible only while a group item is set to compress its frame. GetBinding
 * binds the editor's visibility to the item's IsCompressFrame property, and the nested converter
 * turns that flag into a Visibility value.
 */
using System.Windows;
using System.Windows.Data;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditorVisibilityAttributes;

/// <summary>
/// グループ制御アイテムが1枚の画像として合成される場合のみ表示
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
class ShowOnlyGroupItemCompressFrameAttribute : Attribute, ICustomVisibilityAttribute
{
    /// <summary>
    /// Shows the editor only while the group item's IsCompressFrame is true.
    /// </summary>
    public Binding GetBinding(object item)
    {
        return new Binding(nameof(Project.Items.GroupItem.IsCompressFrame))
        {
            Converter = new BoolToVisibilityConverter(),
            Source = item
        };
    }

    class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed true shows the editor. False, null or any non-bool value collapses it,
            // so the editor takes no layout space.
            return value is true ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
