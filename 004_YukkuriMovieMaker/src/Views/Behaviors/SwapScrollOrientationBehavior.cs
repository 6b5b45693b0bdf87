/*
 * Makes the mouse wheel scroll a ScrollViewer horizontally: it subscribes to PreviewMouseWheel
 * when attached, unsubscribes when detaching, and shifts the horizontal offset by the wheel delta.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Behaviors
{
    public class SwapScrollOrientationBehavior : Behavior<ScrollViewer>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject is not null)
            {
                AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (AssociatedObject is not null)
            {
                AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
            }
        }

        private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Subtracting Delta means wheel-up (Delta 120) moves the view 120 units left, while
            // wheel-down moves it right.
            AssociatedObject.ScrollToHorizontalOffset(AssociatedObject.HorizontalOffset - e.Delta);
        }
    }
}
