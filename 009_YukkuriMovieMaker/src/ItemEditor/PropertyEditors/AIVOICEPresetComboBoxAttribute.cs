using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// Edits the name of the A.I.VOICE preset; the presets live in the A.I.VOICE editor, so the
    /// name is typed (a name it does not know falls back to the speaker's own preset).
    /// </summary>
    public class AIVOICEPresetComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new AIVOICEPresetComboBox();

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
    public class AIVOICEPresetComboBox : ComboBox, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public AIVOICEPresetComboBox()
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
