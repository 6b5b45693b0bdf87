/*
 * Runs a RoutedUICommand when a key press on the element or its descendants matches one of the
 * command's KeyGestures. It listens to the tunneling PreviewKeyDown, so the check happens before
 * focused child controls see the key. The element is passed as the command target, so CanExecute
 * and Execute route through CommandBindings starting at that element.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Behaviors
{
    internal class InvokeCommandOnPreviewKeyDownBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                nameof(Command),
                typeof(RoutedUICommand),
                typeof(InvokeCommandOnPreviewKeyDownBehavior),
                new PropertyMetadata(default(RoutedUICommand)));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(
                nameof(CommandParameter),
                typeof(object),
                typeof(InvokeCommandOnPreviewKeyDownBehavior),
                new PropertyMetadata(default(object)));

        public RoutedUICommand Command
        {
            get => (RoutedUICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void OnAttached()
        {
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Command is null)
            {
                return;
            }
            // The first matching KeyGesture ends the search even when CanExecute is false, so
            // later gestures are not tried. The key event is not marked handled, so it keeps
            // routing after the command runs.
            foreach (var item in Command.InputGestures)
            {
                if (item is KeyGesture gesture && gesture.Matches(AssociatedObject, e))
                {
                    if (Command.CanExecute(CommandParameter, AssociatedObject))
                    {
                        Command.Execute(CommandParameter, AssociatedObject);
                    }
                    return;
                }
            }
        }
    }
}
