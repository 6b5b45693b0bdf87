/*
 * Runs the actions when the window hosting the element starts closing, and passes the
 * CancelEventArgs so an action can set Cancel. The window is looked up again on every Loaded. Each
 * lookup first detaches from the previous window, so the trigger follows the element if it moves
 * to another window.
 */
using Microsoft.Xaml.Behaviors;
using System.ComponentModel;
using System.Windows;

namespace YukkuriMovieMaker.Views.Triggers
{
    class ParentWindowClosingTrigger : TriggerBase<FrameworkElement>
    {
        /// <summary>
        /// Null until the first Loaded, or while the element is not inside a window. Add and remove
        /// both do nothing on null.
        /// </summary>
        Window window;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, so the old subscription is removed before the window
            // is looked up again.
            RemoveWindowEvent();
            window = Window.GetWindow(AssociatedObject);
            AddWindowEvent();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            RemoveWindowEvent();
            // Dropping the reference keeps a later remove from unsubscribing twice.
            window = null;
        }

        void AddWindowEvent()
        {
            if (window == null) return;

            window.Closing += Window_Closing;
        }

        void RemoveWindowEvent()
        {
            if (window == null) return;

            window.Closing -= Window_Closing;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            InvokeActions(e);
        }
    }
}
