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
    /// Chooses a tachie plug-in; the value is the plug-in's type.
    /// </summary>
    public class TachieTypeComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new TachieTypeComboBox();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var c = (TachieTypeComboBox)control;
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
    /// Lists the loaded tachie plug-ins; a choice made by the user is one edit.
    /// </summary>
    public class TachieTypeComboBox : ComboBox, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public TachieTypeComboBox()
        {
            ItemsSource = PluginLoader.TachiePlugins.Select(x => new PluginTypeItem(x.Name, x.GetType())).ToList();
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

    /// <summary>
    /// A plug-in as a combo box entry: its name, and its type as the value.
    /// </summary>
    public record PluginTypeItem(string Name, Type Type);
}
