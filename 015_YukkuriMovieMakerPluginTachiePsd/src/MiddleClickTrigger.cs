/*
 * Behavior trigger that runs its attached actions when the middle mouse button is pressed over the
 * element.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    class MiddleClickTrigger : TriggerBase<FrameworkElement>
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
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                InvokeActions(null);
                // Marking the tunnelling preview event handled keeps the middle press from
                // reaching the element's ordinary mouse-down handlers.
                e.Handled = true;
            }
        }
    }
}
