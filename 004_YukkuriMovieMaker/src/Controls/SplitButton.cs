/*
 * A DropDownButton that adds a bool dependency property, IsDropDownButtonVisible, which defaults
 * to false. The static constructor overrides the default style key so that WPF looks up a style
 * keyed to SplitButton rather than reusing DropDownButton's style.
 */
using System.Windows;

namespace YukkuriMovieMaker.Controls
{
    public class SplitButton : DropDownButton
    {
        public static readonly DependencyProperty IsDropDownButtonVisibleProperty = DependencyProperty.Register(
            nameof(IsDropDownButtonVisible),
            typeof(bool),
            typeof(SplitButton),
            new PropertyMetadata(false));

        public bool IsDropDownButtonVisible
        {
            get => (bool)GetValue(IsDropDownButtonVisibleProperty);
            set => SetValue(IsDropDownButtonVisibleProperty, value);
        }

        static SplitButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(typeof(SplitButton)));
        }
    }
}
