/*
 * Lets a view model move keyboard focus to a view element without referencing it. The view model
 * owns a FocusService and binds it to Service; calling Focus() raises FocusRequested, and the
 * behavior focuses the element it is attached to. Changing Service moves the subscription from the
 * old service to the new one, so only the currently bound service can drive focus.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;

namespace YukkuriMovieMaker.Views.Behaviors
{
    public class FocusBehavior : Behavior<FrameworkElement>
    {
        public FocusService Service
        {
            set => SetValue(ServiceProperty, value);
            get => (FocusService)GetValue(ServiceProperty);
        }

        public static readonly DependencyProperty ServiceProperty =
            DependencyProperty.Register(
                nameof(Service),
                typeof(FocusService),
                typeof(FocusBehavior),
                new PropertyMetadata(
                    null,
                    OnServiceChanged));

        /// <summary>
        /// Static change callback required by the property metadata; it forwards old and new values
        /// to the instance method and ignores any other owner type.
        /// </summary>
        private static void OnServiceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not FocusBehavior behavior)
            {
                return;
            }

            behavior.OnServiceChanged(
                e.OldValue as FocusService,
                e.NewValue as FocusService);
        }

        private void OnServiceChanged(FocusService? oldService, FocusService? newService)
        {
            // Unsubscribing the replaced service stops it from still focusing this element and
            // drops its reference to this behavior.
            if (oldService is not null)
            {
                oldService.FocusRequested -= Service_FocusRequested;
            }
            if (newService is not null)
            {
                newService.FocusRequested += Service_FocusRequested;
            }
        }

        private void Service_FocusRequested(object? sender, EventArgs e)
        {
            // An IFocusable element chooses its own focus target through SetFocus; any other
            // element gets plain WPF focus.
            if (AssociatedObject is Commons.FocusHelper.IFocusable focusable)
            {
                focusable.SetFocus();
            }
            else
            {
                AssociatedObject.Focus();
            }
        }
        public class FocusService
        {
            public event EventHandler? FocusRequested;

            /// <summary>
            /// Raised with a null sender; with no subscriber nothing happens.
            /// </summary>
            public void Focus() => FocusRequested?.Invoke(null, EventArgs.Empty);
        }
    }
}
