/*
 * Edits a KeyGesture through two template combo boxes, one for the modifiers and one for the key,
 * and keeps them in step with the Value dependency property. A change to Value is pushed into the
 * boxes. A user selection builds a new gesture from both boxes and raises BeginEdit and EndEdit
 * around the write to Value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public partial class KeyGestureEditor : Control, IPropertyEditorControl
    {
        /// <summary>
        /// Set while OnValueChanged fills both boxes. Setting the modifiers first raises
        /// SelectionChanged while the key box still holds the old key; without this flag, that
        /// mixed pair would be written back into Value.
        /// </summary>
        private bool isComboBoxChanging;
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(KeyGesture), typeof(KeyGestureEditor), new PropertyMetadata(null, OnValueChanged));

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null new value is ignored, so the boxes keep their last selection.
            if (d is KeyGestureEditor keyGestureEditor && e.NewValue is KeyGesture newValue)
            {
                keyGestureEditor.OnValueChanged(newValue);
            }
        }

        private void OnValueChanged(KeyGesture newValue)
        {
            // The parts are null until the template is applied; OnApplyTemplate repeats this sync
            // once they exist.
            if (modifiersComboBox is null || keyComboBox is null || isComboBoxChanging)
            {
                return;
            }

            isComboBoxChanging = true;
            modifiersComboBox.SelectedValue = newValue.Modifiers;
            keyComboBox.SelectedValue = newValue.Key;
            isComboBoxChanging = false;
        }

        static KeyGestureEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(KeyGestureEditor), new FrameworkPropertyMetadata(typeof(KeyGestureEditor)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Handlers are detached from the parts of any earlier template before the references
            // are replaced, so an old box cannot still write to Value.
            RemoveEvent();
            modifiersComboBox = GetTemplateChild("PART_Modifiers") as ComboBox;
            keyComboBox = GetTemplateChild("PART_Key") as ComboBox;
            AddEvent();
            if (Value is KeyGesture value) OnValueChanged(value);
        }

        private void RemoveEvent()
        {
            if (modifiersComboBox is null || keyComboBox is null)
            {
                return;
            }

            modifiersComboBox.SelectionChanged -= ComboBox_SelectionChanged;
            keyComboBox.SelectionChanged -= ComboBox_SelectionChanged;
        }
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (modifiersComboBox?.SelectedValue is not ModifierKeys modifiers)
            {
                return;
            }
            if (keyComboBox?.SelectedValue is not Key key)
            {
                return;
            }

#pragma warning disable CA1062 // 引数の有効性を検証
            // A selection that already matches Value is skipped, so a change that came from Value
            // does not produce an edit pair.
            if (Value?.Modifiers == modifiers && Value.Key == key)
#pragma warning restore CA1062 // 引数の有効性を検証
            {
                return;
            }
            if (isComboBoxChanging)
            {
                return;
            }
            // The pair brackets the assignment so that listeners can treat it as one edit.
            BeginEdit?.Invoke(this, EventArgs.Empty);
            Value = new KeyGesture(key, modifiers);
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public KeyGesture? Value
        {
            get => (KeyGesture?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        private ComboBox? modifiersComboBox;
        private ComboBox? keyComboBox;
    }
}
