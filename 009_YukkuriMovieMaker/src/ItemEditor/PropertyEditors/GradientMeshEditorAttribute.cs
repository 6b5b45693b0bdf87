/*
 * Registers the gradient mesh editor as a full-width editor for a single item at a time. It builds
 * the control and pairs it with a view model made from the edited item properties.
 */
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors;

internal class GradientMeshEditorAttribute : PropertyEditorAttribute2
{
    public GradientMeshEditorAttribute()
    {
        PropertyEditorSize = PropertyEditorSize.FullWidth;
        IsMultiEditing = false;
    }

    public override FrameworkElement Create()
    {
        return new GradientMeshEditor();
    }

    public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
    {
        if (control is GradientMeshEditor gradientMeshEditor)
        {
            // Each call builds a fresh view model, and the control disposes the one it replaces.
            gradientMeshEditor.DataContext = new GradientMeshEditorViewModel(itemProperties);
        }
    }

    public override void ClearBindings(FrameworkElement control)
    {
        if (control is not GradientMeshEditor gradientMeshEditor) return;

        gradientMeshEditor.DataContext = null;
    }
}
