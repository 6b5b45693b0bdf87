using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    /// <summary>
    /// Edits the style name of a Style-Bert-VITS2 model; the styles belong to the model on the
    /// server, so the name is typed.
    /// </summary>
    class StyleBertVits2StyleComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new StyleBertVits2StyleComboBox();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            control.SetBinding(ComboBox.TextProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, ComboBox.TextProperty);
        }
    }

    /// <summary>
    /// An editable combo box; a typed name is one edit when the box loses focus.
    /// </summary>
    class StyleBertVits2StyleComboBox : ComboBox, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public StyleBertVits2StyleComboBox()
        {
            IsEditable = true;
        }

        protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            if (IsKeyboardFocusWithin)
            {
                base.OnLostKeyboardFocus(e);
                return;
            }
            BeginEdit?.Invoke(this, EventArgs.Empty);
            base.OnLostKeyboardFocus(e);
            BindingOperations.GetBindingExpressionBase(this, TextProperty)?.UpdateSource();
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
    }
}
