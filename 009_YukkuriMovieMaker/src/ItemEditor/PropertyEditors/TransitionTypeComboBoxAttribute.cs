using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Converters;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Chooses a transition plug-in; the value is the plug-in's type.
    /// </summary>
    public class TransitionTypeComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new TransitionTypeComboBox();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var c = (TransitionTypeComboBox)control;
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
    /// Lists the loaded transition plug-ins (none and switch first); a choice made by the user is one edit.
    /// </summary>
    public class TransitionTypeComboBox : ComboBox, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public TransitionTypeComboBox()
        {
            ItemsSource = Transition.TransitionFactory.OrderdPlugins.Select(x => new PluginTypeItem(x.Name, x.GetType())).ToList();
            DisplayMemberPath = nameof(PluginTypeItem.Name);
            SelectedValuePath = nameof(PluginTypeItem.Type);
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
