/*
 * Marks a string property to be edited with a FontComboBox. Create makes the control, SetBindings
 * binds its Font to all given item properties through one combined binding, and ClearBindings
 * removes that binding.
 */
using YukkuriMovieMaker.Commons;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class FontComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create()
        {
            return new FontComboBox();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            // Every selected property is bound, with no per-attribute filtering as in
            // FileSelectorAttribute.
            var binding = ItemPropertiesBinding.Create2(itemProperties);
            FontComboBox fontComboBox = (FontComboBox)control;
            fontComboBox.SetBinding(FontComboBox.FontProperty, binding);
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, FontComboBox.FontProperty);
        }
    }
}
