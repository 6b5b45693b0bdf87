using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Chooses an item template by its name; the value is the name.
    /// </summary>
    public class TemplateSelectorAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new TemplateSelector();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var c = (TemplateSelector)control;
            c.SetBinding(Selector.SelectedValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, Selector.SelectedValueProperty);
        }
    }

    /// <summary>
    /// Lists the saved item templates, with an empty entry for none; a choice made by the user is
    /// one edit.
    /// </summary>
    public class TemplateSelector : ComboBox, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public TemplateSelector()
        {
            ItemsSource = ItemSettings.Default.Templates.Select(x => x.Name).Prepend(string.Empty).ToList();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (!IsDropDownOpen && !IsKeyboardFocusWithin)
            {
                base.OnSelectionChanged(e);
                return;
            }
            BeginEdit?.Invoke(this, EventArgs.Empty);
            base.OnSelectionChanged(e);
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
    }
}
