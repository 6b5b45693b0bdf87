/*
 * Runs one command when a chosen mouse button is pressed with an exact modifier combination, and a
 * second command when that same button is released. Both use the tunnelling preview events, so
 * they fire before child elements handle the input. The down handler arms a one-shot
 * PreviewMouseUp subscription, and the up handler removes it, so an up command only follows a
 * matching down. Each command receives the MouseButtonEventArgs as its parameter and runs only
 * when CanExecute on those args returns true.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Behaviors
{
    class PreviewMouseDownUpCommandBehavior : Behavior<UIElement>
    {
        public ICommand MouseDownCommand
        {
            get { return (ICommand)GetValue(MouseDownCommandProperty); }
            set { SetValue(MouseDownCommandProperty, value); }
        }
        public static readonly DependencyProperty MouseDownCommandProperty =
            DependencyProperty.Register(nameof(MouseDownCommand), typeof(ICommand), typeof(PreviewMouseDownUpCommandBehavior), new PropertyMetadata(null));

        public ICommand MouseUpCommand
        {
            get { return (ICommand)GetValue(MouseUpCommandProperty); }
            set { SetValue(MouseUpCommandProperty, value); }
        }
        public static readonly DependencyProperty MouseUpCommandProperty =
            DependencyProperty.Register(nameof(MouseUpCommand), typeof(ICommand), typeof(PreviewMouseDownUpCommandBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Compared for exact equality with Keyboard.Modifiers, so with the default None a press
        /// while holding Ctrl is ignored, and Ctrl+Shift does not match a value of Ctrl alone.
        /// </summary>
        public ModifierKeys ModifierKeys
        {
            get { return (ModifierKeys)GetValue(ModifierKeysProperty); }
            set { SetValue(ModifierKeysProperty, value); }
        }
        public static readonly DependencyProperty ModifierKeysProperty =
            DependencyProperty.Register(nameof(ModifierKeys), typeof(ModifierKeys), typeof(PreviewMouseDownUpCommandBehavior), new PropertyMetadata(ModifierKeys.None));

        /// <summary>
        /// Defaults to Left and is checked on both the press and the release.
        /// </summary>
        public MouseButton MouseButton
        {
            get { return (MouseButton)GetValue(MouseButtonProperty); }
            set { SetValue(MouseButtonProperty, value); }
        }
        public static readonly DependencyProperty MouseButtonProperty =
            DependencyProperty.Register(nameof(MouseButton), typeof(MouseButton), typeof(PreviewMouseDownUpCommandBehavior), new PropertyMetadata(MouseButton.Left));

        protected override void OnAttached()
        {
            AssociatedObject.PreviewMouseDown += AssociatedObject_PreviewMouseDown;
        }

        private void AssociatedObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys)
            {
                return;
            }
            if (e.ChangedButton != MouseButton)
            {
                return;
            }
            // Removing before adding keeps at most one up subscription, even if two matching
            // presses arrive with no release between them.
            AssociatedObject.PreviewMouseUp -= AssociatedObject_PreviewMouseUp;
            AssociatedObject.PreviewMouseUp += AssociatedObject_PreviewMouseUp;
            if (MouseDownCommand?.CanExecute(e) ?? false)
            {
                MouseDownCommand?.Execute(e);
            }
        }

        private void AssociatedObject_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Modifiers are not checked again here, so letting go of Ctrl before releasing the
            // button still runs the up command. A release of a different button leaves the
            // subscription armed for the matching one.
            if (e.ChangedButton != MouseButton)
            {
                return;
            }
            AssociatedObject.PreviewMouseUp -= AssociatedObject_PreviewMouseUp;
            if (MouseUpCommand?.CanExecute(e) ?? false)
            {
                MouseUpCommand?.Execute(e);
            }
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseDown -= AssociatedObject_PreviewMouseDown;
        }
    }
}
