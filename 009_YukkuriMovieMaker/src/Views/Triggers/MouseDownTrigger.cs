/*
 * Runs the actions on a mouse press only when the state of all three buttons and the modifier keys
 * exactly matches the configured values. It listens on the tunnelling preview event, so an element
 * carrying this trigger sees the press before its children. A matching press is marked handled.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Triggers
{
    class MouseDownTrigger : TriggerBase<FrameworkElement>
    {
        /// <summary>
        /// Compared for equality, not containment: Control matches Ctrl alone, not Ctrl+Shift.
        /// </summary>
        public ModifierKeys Modifiers
        {
            get { return (ModifierKeys)GetValue(ModifiersProperty); }
            set { SetValue(ModifiersProperty, value); }
        }

        public static readonly DependencyProperty ModifiersProperty =
            DependencyProperty.Register(nameof(Modifiers), typeof(ModifierKeys), typeof(MouseDownTrigger), new PropertyMetadata(ModifierKeys.None));

        /// <summary>
        /// Pressed means the left button must be down. Released, the default, means it must be up.
        /// </summary>
        public MouseButtonState LeftButton
        {
            get { return (MouseButtonState)GetValue(LeftButtonProperty); }
            set { SetValue(LeftButtonProperty, value); }
        }

        public static readonly DependencyProperty LeftButtonProperty =
            DependencyProperty.Register(nameof(LeftButton), typeof(MouseButtonState), typeof(MouseDownTrigger), new PropertyMetadata(MouseButtonState.Released));

        public MouseButtonState RightButton
        {
            get { return (MouseButtonState)GetValue(RightButtonProperty); }
            set { SetValue(RightButtonProperty, value); }
        }

        public static readonly DependencyProperty RightButtonProperty =
            DependencyProperty.Register(nameof(RightButton), typeof(MouseButtonState), typeof(MouseDownTrigger), new PropertyMetadata(MouseButtonState.Released));

        public MouseButtonState MiddleButton
        {
            get { return (MouseButtonState)GetValue(MiddleButtonProperty); }
            set { SetValue(MiddleButtonProperty, value); }
        }

        public static readonly DependencyProperty MiddleButtonProperty =
            DependencyProperty.Register(nameof(MiddleButton), typeof(MouseButtonState), typeof(MouseDownTrigger), new PropertyMetadata(MouseButtonState.Released));

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseDown += AssociatedObject_PreviewMouseDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseDown -= AssociatedObject_PreviewMouseDown;
        }

        /// <summary>
        /// Example: with LeftButton Pressed and Modifiers Control, Ctrl plus left click fires.
        /// Adding the right button, or holding Shift as well, fails one of the checks below and
        /// returns. With every setting at its default, only a press made while all three buttons
        /// are up can match, such as a side button.
        /// </summary>
        private void AssociatedObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != LeftButton) return;
            if (e.RightButton != RightButton) return;
            if (e.MiddleButton != MiddleButton) return;
            if (Keyboard.Modifiers != Modifiers) return;
            // Handled is set before the actions run. Because WPF shares event data between the
            // preview and bubbling mouse-down, normal MouseDown handlers then do not run for this
            // press.
            e.Handled = true;
            // The mouse event args are passed to the actions.
            InvokeActions(e);
        }
    }
}
