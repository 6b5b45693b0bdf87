/*
 * Adds a bindable IsDropDownButtonVisible flag, false by default, to the drop-down button, and
 * points WPF at a default style keyed to SplitButton instead of the base DropDownButton style.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Controls
{
    public class SplitButton : DropDownButton
    {
        public bool IsDropDownButtonVisible
        {
            get => (bool)GetValue(IsDropDownButtonVisibleProperty);
            set => SetValue(IsDropDownButtonVisibleProperty, value);
        }

        public static readonly DependencyProperty IsDropDownButtonVisibleProperty =
            DependencyProperty.Register(
                nameof(IsDropDownButtonVisible),
                typeof(bool),
                typeof(SplitButton),
                new PropertyMetadata(false)
            );

        /// <summary>
        /// Runs once per type, so the style-key override applies to every SplitButton instance.
        /// </summary>
        static SplitButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(typeof(SplitButton)));
        }
    }
}
