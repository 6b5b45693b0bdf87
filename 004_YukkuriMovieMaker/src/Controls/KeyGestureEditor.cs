/*
 * Edits a KeyGesture through two template combo boxes, one for the modifiers and one for the key.
 * KeyGestureEditorAttribute binds Value two-way to a property on the owner. A new Value is pushed
 * into the combo boxes, and a new selection builds a fresh KeyGesture between BeginEdit and
 * EndEdit. The isComboBoxChanging flag keeps these two paths from feeding back into each other.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public partial class KeyGestureEditor : Control, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(KeyGesture), typeof(KeyGestureEditor), new PropertyMetadata(null, OnValueChanged));
        private ComboBox? modifiersComboBox;
        private ComboBox? keyComboBox;
        private bool isComboBoxChanging = false;

        public KeyGesture Value
        {
            get { return (KeyGesture)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null new value is ignored, so the combo boxes keep their previous selection.
            if (d is KeyGestureEditor control && e.NewValue is KeyGesture kg)
            {
                control.OnValueChanged(kg);
            }
        }

        private void OnValueChanged(KeyGesture newValue)
        {
            // The combo boxes are null until the template is applied; OnApplyTemplate replays the
            // current Value once they exist.
            if (modifiersComboBox == null || keyComboBox == null || isComboBoxChanging)
            {
                return;
            }
            // The flag is set while the selections are written so the SelectionChanged events they
            // raise return without creating a gesture.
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
            // Handlers come off the old template parts before the fields are replaced, so
            // reapplying the template leaves none on discarded combo boxes.
            RemoveEvent();
            modifiersComboBox = GetTemplateChild("PART_Modifiers") as ComboBox;
            keyComboBox = GetTemplateChild("PART_Key") as ComboBox;
            AddEvent();
            if (Value != null)
            {
                OnValueChanged(Value);
            }
        }

        void RemoveEvent()
        {
            if (modifiersComboBox == null || keyComboBox == null)
            {
                return;
            }
            modifiersComboBox.SelectionChanged -= ComboBox_SelectionChanged;
            keyComboBox.SelectionChanged -= ComboBox_SelectionChanged;
        }

        void AddEvent()
        {
            if (modifiersComboBox == null || keyComboBox == null)
            {
                return;
            }
            modifiersComboBox.SelectionChanged += ComboBox_SelectionChanged;
            keyComboBox.SelectionChanged += ComboBox_SelectionChanged;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both combo boxes must hold a value of the right type; a partial selection produces
            // no gesture.
            if (modifiersComboBox?.SelectedValue is not ModifierKeys modifierKeys ||
                keyComboBox?.SelectedValue is not Key key)
            {
                return;
            }
            // This reads as (same modifiers and same key) or a programmatic change; in either case
            // nothing is written, so reselecting the current combination raises no edit events.
            if (Value?.Modifiers == modifierKeys && Value?.Key == key || isComboBoxChanging)
            {
                return;
            }
            BeginEdit?.Invoke(this, EventArgs.Empty);
            Value = new KeyGesture(key, modifierKeys);
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
    }

    public class KeyGestureEditorAttribute : PropertyEditorAttribute
    {
        public override FrameworkElement Create()
        {
            return new KeyGestureEditor();
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, KeyGestureEditor.ValueProperty);
        }

        public override void SetBindings(FrameworkElement control, object item, object propertyOwner, PropertyInfo propertyInfo)
        {
            if (control is not KeyGestureEditor editor)
            {
                return;
            }
            // Value is bound two-way by property name to the owner, so a gesture chosen in the
            // editor is written straight to that property.
            editor.SetBinding(KeyGestureEditor.ValueProperty, new Binding(propertyInfo.Name) { Source = propertyOwner, Mode = BindingMode.TwoWay });
        }
    }
}
