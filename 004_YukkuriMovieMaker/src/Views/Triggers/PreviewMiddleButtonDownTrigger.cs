/*
 * Turns a middle-button press on the element into a trigger, catching it on the tunnelling
 * PreviewMouseDown and stopping further routing; presses of other buttons pass through untouched.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace YukkuriMovieMaker.Views.Triggers
{
    public class PreviewMiddleButtonDownTrigger : TriggerBase<FrameworkElement>
    {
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

        private void AssociatedObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                // The actions get fresh args labelled as the bubbling MouseDown event, carrying
                // the original device, timestamp and source.
                var newE = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Middle)
                {
                    RoutedEvent = UIElement.MouseDownEvent,
                    Source = e.Source,
                };
                InvokeActions(newE);
                // Marking the press handled keeps handlers further along the route from seeing it
                // unless they asked for handled events.
                e.Handled = true;
            }
        }
    }

}
