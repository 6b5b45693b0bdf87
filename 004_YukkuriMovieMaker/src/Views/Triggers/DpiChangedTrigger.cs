/*
 * Runs its actions whenever the DPI of the window hosting the element changes. Because the element
 * can join a window after attach, or be unloaded and reloaded, the window subscription follows
 * Loaded and Unloaded. The window is kept in a field so the handler is removed from the same
 * window it was added to.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace YukkuriMovieMaker.Views.Triggers
{
    public class DpiChangedTrigger : TriggerBase<FrameworkElement>
    {
        private Window? window;
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
            // Loaded has already fired for an element that is loaded at attach time, so the window
            // is subscribed here directly.
            if (AssociatedObject.IsLoaded)
            {
                SubscribeWindowEvent();
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            UnsubscribeWindowEvent();
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            SubscribeWindowEvent();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            UnsubscribeWindowEvent();
        }

        private void SubscribeWindowEvent()
        {
            // Dropping any earlier subscription first keeps a repeated Loaded from adding the
            // handler twice.
            UnsubscribeWindowEvent();
            window = Window.GetWindow(AssociatedObject);
            // GetWindow is null when the element sits in no Window, and nothing is subscribed
            // then.
            if (window is null)
            {
                return;
            }
            window.DpiChanged += Window_DpiChanged;
        }

        private void UnsubscribeWindowEvent()
        {
            if (window is null)
            {
                return;
            }
            window.DpiChanged -= Window_DpiChanged;
        }

        private void Window_DpiChanged(object sender, DpiChangedEventArgs e)
        {
            InvokeActions(e);
        }
    }
}
