/*
 * Places a ColorPicker in the property editor and binds its Value to the edited properties through
 * ItemPropertiesBinding.Create2; clearing removes only that binding.
 */
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>Edits a Color property with a ColorPicker.</summary>
    public class ColorPickerAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create()
        {
            return new ColorPicker();
        }

        /// <summary>
        /// A control that Create did not make fails the cast with InvalidCastException.
        /// </summary>
        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ((ColorPicker)control).SetBinding(ColorPicker.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, ColorPicker.ValueProperty);
        }
    }
}
