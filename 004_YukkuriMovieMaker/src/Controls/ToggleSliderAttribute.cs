/*
 * Creates a ToggleSlider at half width for a property and binds its Value to the item properties;
 * ClearBindings removes only that binding.
 */
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class ToggleSliderAttribute : PropertyEditorAttribute2
    {
        public override PropertyEditorSize PropertyEditorSize { get; set; } = PropertyEditorSize.Half;
        public override FrameworkElement Create()
        {
            return new ToggleSlider();
        }

        /// <summary>
        /// Casts directly, so any control that is not a ToggleSlider throws InvalidCastException.
        /// </summary>
        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ((ToggleSlider)control).SetBinding(ToggleSlider.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }
        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, ToggleSlider.ValueProperty);
        }
    }
}
