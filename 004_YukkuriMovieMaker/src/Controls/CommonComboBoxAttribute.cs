/*
 * Property-editor attribute that shows a CommonComboBox for a property. SetBindings copies the
 * display and value paths, binds ItemsSource to the owner's property named by ItemsSourceName, and
 * binds Value to the edited property, both with the owner as source. ClearBindings removes both
 * bindings and resets the paths to null so the control can be used again.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class CommonComboBoxAttribute : PropertyEditorAttribute
    {
        public CommonComboBoxAttribute(string displayMemberPath, string selectedValuePath, string itemsSourceName)
        {
            DisplayMemberPath = displayMemberPath;
            SelectedValuePath = selectedValuePath;
            ItemsSourceName = itemsSourceName;
        }

        public string DisplayMemberPath { get; set; }
        public string SelectedValuePath { get; set; }
        public string ItemsSourceName { get; set; }

        public override FrameworkElement Create()
        {
            return new CommonComboBox();
        }

        public override void SetBindings(FrameworkElement control, object item, object propertyOwner, PropertyInfo propertyInfo)
        {
            var c = (CommonComboBox)control;
            c.DisplayMemberPath = DisplayMemberPath;
            c.SelectedValuePath = SelectedValuePath;
            // ItemsSourceName is a path resolved on propertyOwner, not on the edited item.
            control.SetBinding(CommonComboBox.ItemsSourceProperty, new Binding(ItemsSourceName)
            {
                Source = propertyOwner
            });
            control.SetBinding(CommonComboBox.ValueProperty, new Binding(propertyInfo.Name)
            {
                Source = propertyOwner
            });
        }

        public override void ClearBindings(FrameworkElement control)
        {
            var c = (CommonComboBox)control;
            BindingOperations.ClearBinding(c, CommonComboBox.ValueProperty);
            BindingOperations.ClearBinding(c, CommonComboBox.ItemsSourceProperty);
            // Setting the paths to null also rebuilds the item template through their change
            // callbacks.
            c.DisplayMemberPath = null!;
            c.SelectedValuePath = null!;
        }
    }
}
