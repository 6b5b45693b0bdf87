/*
 * Runs the actions, with a null parameter, on a mouse-down while the middle button is held.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Triggers
{
    class MiddleClickTrigger : TriggerBase<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseDown += AssociatedObject_MouseDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.MouseDown -= AssociatedObject_MouseDown;
        }

        private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Checks the middle button's current state, not which button went down. A left click
            // made while the middle button is held also fires.
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                InvokeActions(null);
            }
        }
    }
}
