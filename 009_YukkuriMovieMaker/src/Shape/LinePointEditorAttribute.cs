/*
 * Supplies a full-width LinePointsEditor for line-point properties and connects it to the edited
 * items. SetBindings binds its Points to one combined binding over all item properties, keeps
 * those properties on the editor and selects the first list entry. ClearBindings removes that
 * binding and drops the properties.
 */
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Shape
{
    class LinePointEditorAttribute : PropertyEditorAttribute2
    {
        public LinePointEditorAttribute()
        {
            PropertyEditorSize = PropertyEditorSize.FullWidth;
        }

        public override FrameworkElement Create()
        {
            return new LinePointsEditor();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            // Any control that is not a LinePointsEditor, the type Create returns, is rejected
            // with ArgumentException.
            if (control is not LinePointsEditor editor)
                throw new ArgumentException(nameof(control) + " is not " + nameof(LinePointsEditor));

            control.SetBinding(LinePointsEditor.PointsProperty, ItemPropertiesBinding.Create2(itemProperties));
            editor.Properties = itemProperties;
            editor.listBox.SelectedIndex = 0;
        }
        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not LinePointsEditor editor)
                throw new ArgumentException(nameof(control) + " is not " + nameof(LinePointsEditor));

            System.Windows.Data.BindingOperations.ClearBinding(control, LinePointsEditor.PointsProperty);
            editor.Properties = null;
        }
    }
}
