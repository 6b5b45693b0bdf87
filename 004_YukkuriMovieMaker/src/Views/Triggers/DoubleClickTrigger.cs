/*
 * Runs its actions when the element gets the second press of a double click, watching the
 * tunnelling PreviewMouseDown so it sees the press before child controls can handle it.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace YukkuriMovieMaker.Views.Triggers
{
    public class DoubleClickTrigger : TriggerBase<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject != null)
            {
                AssociatedObject.PreviewMouseDown += AssociatedObject_PreviewMouseDown;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseDown -= AssociatedObject_PreviewMouseDown;
        }

        private void AssociatedObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount is 2 only on the second press in a row; a third quick press reports 3 and
            // is ignored. Any mouse button counts, and the event is not marked handled.
            if (e.ClickCount == 2)
            {
                InvokeActions(e);
            }
        }
    }
}
