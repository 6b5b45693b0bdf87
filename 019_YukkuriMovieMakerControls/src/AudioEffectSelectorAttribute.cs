/*
 * Supplies an AudioEffectSelector as a full-width property editor and wires it to the edited
 * object. SetBindings binds the selector's Effects two-way to the named property, then hands over
 * the item properties and selects the first item. ClearBindings undoes both. Any other control
 * type is ignored.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class AudioEffectSelectorAttribute : PropertyEditorAttribute2
    {
        public override PropertyEditorSize PropertyEditorSize { get; set; } = PropertyEditorSize.FullWidth;
        public override FrameworkElement Create() => new AudioEffectSelector();
        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (control is not AudioEffectSelector selector)
            {
                return;
            }
            // Only the first item property drives the binding, so with several owners selected the
            // Effects come from the first one; an empty array throws.
            var property = itemProperties[0].PropertyInfo;
            var propertyOwner = itemProperties[0].PropertyOwner;

            selector.SetBinding(AudioEffectSelector.EffectsProperty, new Binding(property.Name)
            {
                Source = propertyOwner,
                Mode = BindingMode.TwoWay,
            });

            selector.ItemProperties = itemProperties;
            selector.SelectFirstItem();
        }

        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not AudioEffectSelector selector)
            {
                return;
            }
            selector.ItemProperties = null;
            BindingOperations.ClearBinding(control, AudioEffectSelector.EffectsProperty);
        }
    }
}
