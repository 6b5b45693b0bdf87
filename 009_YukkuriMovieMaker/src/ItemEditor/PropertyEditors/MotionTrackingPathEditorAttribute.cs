/*
 * Supplies a full-width MotionTrackingPathEditor control for a property and ties the control's
 * Path dependency property to the selected item properties; SetBindings attaches that single
 * binding and ClearBindings later removes it.
 */
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    internal class MotionTrackingPathEditorAttribute : PropertyEditorAttribute2
    {
        public MotionTrackingPathEditorAttribute()
        {
            PropertyEditorSize = PropertyEditorSize.FullWidth;
        }

        public override FrameworkElement Create()
        {
            return new MotionTrackingPathEditor();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            // Any other control type is ignored, so binding or clearing a foreign element does
            // nothing.
            if (control is not MotionTrackingPathEditor view)
            {
                return;
            }
            var binding = ItemPropertiesBinding.Create2(itemProperties);
            view.SetBinding(MotionTrackingPathEditor.PathProperty, binding);
        }
        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not MotionTrackingPathEditor view)
            {
                return;
            }
            // Only the Path binding is removed, matching the one binding set above.
            BindingOperations.ClearBinding(view, MotionTrackingPathEditor.PathProperty);
        }
    }
}
