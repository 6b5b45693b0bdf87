/*
 * Makes the mouse wheel scroll along the scroll bar under the pointer. Past the viewport's right
 * edge it scrolls vertically, below the bottom edge it scrolls horizontally, and elsewhere the
 * event is left to the ScrollViewer's default handling.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Behaviors
{
    class ScrollViewerScrollBarScrollBehavior : Behavior<ScrollViewer>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
        }

        private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var p = e.GetPosition(AssociatedObject);
            if (AssociatedObject.ViewportWidth < p.X)
            {
                // Delta is positive when the wheel turns away from the user, so subtracting it
                // moves toward the start; one notch of 120 shifts the offset by 120 units.
                AssociatedObject.ScrollToVerticalOffset(AssociatedObject.VerticalOffset - e.Delta);
                // Marking the event handled stops the ScrollViewer's own wheel handling from
                // scrolling a second time.
                e.Handled = true;
            }
            else if (AssociatedObject.ViewportHeight < p.Y)
            {
                AssociatedObject.ScrollToHorizontalOffset(AssociatedObject.HorizontalOffset - e.Delta);
                e.Handled = true;
            }
        }
    }
}
