using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors.AquesTalkVoicePronounceEditor
{
    /// <summary>
    /// AquesTalk keeps its pronunciation in the voice item's Hatsuon text (AquesTalk notation), so
    /// the editor edits that text of the item being edited.
    /// </summary>
    public class AquesTalkPronounceEditorAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new AquesTalkPronounceEditor();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (itemProperties[0].Item is not VoiceItem item)
                return;
            control.SetBinding(TextBox.TextProperty, new Binding(nameof(VoiceItem.Hatsuon)) { Source = item, Mode = BindingMode.TwoWay });
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, TextBox.TextProperty);
        }
    }

    /// <summary>
    /// A multi-line text box; the typed text is one edit when it loses focus.
    /// </summary>
    public class AquesTalkPronounceEditor : TextBox, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public AquesTalkPronounceEditor()
        {
            AcceptsReturn = true;
            TextWrapping = TextWrapping.Wrap;
        }

        protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            BeginEdit?.Invoke(this, EventArgs.Empty);
            base.OnLostKeyboardFocus(e);
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
    }
}
