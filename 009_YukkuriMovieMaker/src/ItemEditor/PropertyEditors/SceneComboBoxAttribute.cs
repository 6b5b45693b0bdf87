using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Chooses a scene (its Guid) among the scenes of the edited project.
    /// </summary>
    public class SceneComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new SceneComboBox();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var c = (SceneComboBox)control;
            // The combo box writes a choice itself, between BeginEdit and EndEdit.
            var binding = ItemPropertiesBinding.Create2(itemProperties);
            binding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            c.SetBinding(Selector.SelectedValueProperty, binding);
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, Selector.SelectedValueProperty);
        }
    }

    /// <summary>
    /// The scenes come from the editor info; a choice made by the user is one edit.
    /// </summary>
    public class SceneComboBox : ComboBox, IPropertyEditorControl2
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public SceneComboBox()
        {
            DisplayMemberPath = nameof(ISceneInfo.Name);
            SelectedValuePath = nameof(ISceneInfo.ID);
        }

        public void SetEditorInfo(IEditorInfo info)
        {
            ItemsSource = info.GetSceneInfos().ToList();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (!IsDropDownOpen && !IsKeyboardFocusWithin)
            {
                base.OnSelectionChanged(e);
                return;
            }
            BeginEdit?.Invoke(this, EventArgs.Empty);
            BindingOperations.GetBindingExpressionBase(this, SelectedValueProperty)?.UpdateSource();
            base.OnSelectionChanged(e);
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
    }
}
