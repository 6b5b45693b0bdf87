using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// Chooses a CoeFont style; the value is the style's ID among the registered CoeFont voices.
    /// </summary>
    public class CoeFontStyleComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new CoeFontStyleComboBox();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var c = (CoeFontStyleComboBox)control;
            c.ItemsSource = CoeFontSettings.Default.Speakers.Select(x => new CoeFontStyleItem($"{x.Name} {x.Style}", x.ID)).ToList();
            c.SetBinding(Selector.SelectedValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, Selector.SelectedValueProperty);
        }
    }

    /// <summary>
    /// A choice made by the user is one edit.
    /// </summary>
    public class CoeFontStyleComboBox : ComboBox, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public CoeFontStyleComboBox()
        {
            DisplayMemberPath = nameof(CoeFontStyleItem.Name);
            SelectedValuePath = nameof(CoeFontStyleItem.ID);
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

    /// <summary>
    /// A CoeFont style as a combo box entry: voice name with style, and the ID as the value.
    /// </summary>
    public record CoeFontStyleItem(string Name, string ID);
}
