/*
 * Property editor attribute for a full-size editor that handles one item at a time. It creates a
 * ColorSpotEditor and gives it a new ColorSpotEditorViewModel built from the item properties.
 */
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors;

class ColorSpotEditorAttribute : PropertyEditorAttribute2
{
    public ColorSpotEditorAttribute()
    {
        PropertyEditorSize = PropertyEditorSize.FillEditor;
        IsMultiEditing = false;
    }

    public override FrameworkElement Create()
    {
        return new ColorSpotEditor();
    }

    public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
    {
        if (control is ColorSpotEditor c)
        {
            c.DataContext = new ColorSpotEditorViewModel(itemProperties);
        }
    }

    public override void ClearBindings(FrameworkElement control)
    {
        if (control is not ColorSpotEditor c)
        {
            return;
        }
        // Setting DataContext to null makes the control unsubscribe from and dispose its current
        // view model.
        c.DataContext = null;
    }
}
