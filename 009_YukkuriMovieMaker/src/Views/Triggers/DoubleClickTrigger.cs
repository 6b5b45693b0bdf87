/*
 * Runs the attached actions on a left-button double click. It watches MouseLeftButtonDown from
 * attach until detach and checks the press's click count.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Triggers
{
    class DoubleClickTrigger : TriggerBase<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.MouseLeftButtonDown += AssociatedObject_MouseLeftButtonDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.MouseLeftButtonDown -= AssociatedObject_MouseLeftButtonDown;
        }

        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount is 2 only on the second press of a double click, so a triple click
            // reports 3 and does not fire.
            if (e.ClickCount == 2)
            {
                InvokeActions(null);
            }
        }
    }
}
