/*
 * Creates a KeyGestureEditor and binds its Value two-way to the named property on the property
 * owner, so a choice in the combo boxes writes straight back to that property. ClearBindings
 * removes only this binding.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class KeyGestureEditorAttribute : PropertyEditorAttribute
    {
        public override FrameworkElement Create()
        {
            return new KeyGestureEditor();
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, KeyGestureEditor.ValueProperty);
        }

        public override void SetBindings(FrameworkElement control, object item, object propertyOwner, PropertyInfo propertyInfo)
        {
            if (control is not KeyGestureEditor keyGestureEditor)
            {
                return;
            }
            // The path is just the property name, and it is resolved against propertyOwner as the
            // Source.
            Binding binding = new(propertyInfo.Name)
            {
                Source = propertyOwner,
                Mode = BindingMode.TwoWay,
            };
            _ = keyGestureEditor.SetBinding(KeyGestureEditor.ValueProperty, binding);
        }
    }
}
