/*
 * A boolean switch control built on a ToggleButton template part: each switch of the button sets
 * Value and raises BeginEdit and EndEdit around it. OnApplyTemplate detaches from the old part
 * before taking the new one, so each part is wired only once.
 */
using System.Windows.Controls.Primitives;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class ToggleSlider : Control, IPropertyEditorControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(bool), typeof(ToggleSlider), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Journal));
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public bool Value { get => (bool)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        static ToggleSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleSlider), new FrameworkPropertyMetadata(typeof(ToggleSlider)));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            RemoveEvent();
            toggleButton = GetTemplateChild("PART_Toggle") as ToggleButton;
            AddEvent();
        }

        private ToggleButton? toggleButton;

        private void AddEvent()
        {
            if (toggleButton is null) return;
            toggleButton.Checked += ToggleButton_Checked;
            toggleButton.Unchecked += ToggleButton_Unchecked;
        }
        private void RemoveEvent()
        {
            if (toggleButton is null) return;
            toggleButton.Checked -= ToggleButton_Checked;
            toggleButton.Unchecked -= ToggleButton_Unchecked;
        }
        /// <summary>
        /// Returns early when Value already holds the new state, so an edit is raised only when the
        /// button's state differs from Value.
        /// </summary>
        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            if (Value) return;
            BeginEdit?.Invoke(this, EventArgs.Empty);
            Value = true;
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!Value) return;
            BeginEdit?.Invoke(this, EventArgs.Empty);
            Value = false;
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
    }
}
