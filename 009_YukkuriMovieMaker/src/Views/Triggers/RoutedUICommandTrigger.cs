/*
 * Runs the actions when a key press matches one of the Command's input gestures. The KeyEventArgs
 * are passed to the actions. The trigger does not execute the command itself; it only reuses the
 * command's gestures.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Triggers
{
    class RoutedUICommandTrigger : TriggerBase<UIElement>
    {
        public RoutedUICommand Command
        {
            get { return (RoutedUICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Read on every key press, so changing Command takes effect at the next key.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(RoutedUICommand), typeof(RoutedUICommandTrigger), new PropertyMetadata(null));

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Each gesture's Matches is given the attached element as the target.
            foreach (InputGesture keyGesture in Command.InputGestures)
            {
                if (keyGesture.Matches(AssociatedObject, e))
                {
                    InvokeActions(e);
                    e.Handled = true;
                    // Stops at the first match, so the actions run once per key press even if
                    // several gestures match.
                    return;
                }
            }
        }
    }
}
