/*
 * Hooks the window that holds the associated element: the window's Closing and Closed events are
 * passed on to the view model, and the view model's close request closes the window on the UI
 * thread. The window may be found either at attach time or later on Loaded. A close asked for
 * earlier, shown by IsCloseRequested, is carried out as soon as both a window and a Control are
 * present, whichever of them comes second.
 */
using Microsoft.Xaml.Behaviors;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.Behaviors
{
    /// <summary>
    /// Joins a WindowCloseControlViewModel to the window that holds the element it is attached to.
    /// </summary>
    public class WindowCloseControlBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty ControlProperty =
            DependencyProperty.Register(nameof(Control), typeof(WindowCloseControlViewModel), typeof(WindowCloseControlBehavior), new PropertyMetadata(null, OnControlChanged));

        public WindowCloseControlViewModel? Control
        {
            get => (WindowCloseControlViewModel?)GetValue(ControlProperty);
            set => SetValue(ControlProperty, value);
        }

        /// <summary>
        /// The hooked window; it is null before the element is attached and loaded, and again after
        /// the window has closed.
        /// </summary>
        System.Windows.Window? window;

        protected override void OnAttached()
        {
            base.OnAttached();
            // An element that is already loaded is hooked at once; Loaded stays subscribed because
            // it fires again when the element re-enters a tree, and AttachWindow unhooks first, so
            // a repeat does not hook twice.
            if (AssociatedObject.IsLoaded)
                AttachWindow();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            DetachWindow();
            if (Control is WindowCloseControlViewModel control)
                control.CloseWindowRequested -= Control_CloseWindowRequested;
            base.OnDetaching();
        }

        static void OnControlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (WindowCloseControlBehavior)d;
            // Changing Control moves the request handler to the new view model and carries out any
            // close it already asked for.
            if (e.OldValue is WindowCloseControlViewModel oldValue)
                oldValue.CloseWindowRequested -= behavior.Control_CloseWindowRequested;
            if (e.NewValue is WindowCloseControlViewModel newValue)
            {
                newValue.CloseWindowRequested += behavior.Control_CloseWindowRequested;
                behavior.CloseIfRequested();
            }
        }

        void AssociatedObject_Loaded(object sender, RoutedEventArgs e) => AttachWindow();

        void AttachWindow()
        {
            DetachWindow();
            // The associated element may itself be the window.
            window = AssociatedObject as System.Windows.Window ?? System.Windows.Window.GetWindow(AssociatedObject);
            if (window is null)
                return;
            window.Closing += Window_Closing;
            window.Closed += Window_Closed;
            CloseIfRequested();
        }

        /// <summary>
        /// A close that the view model asked for before the window was attached.
        /// </summary>
        void CloseIfRequested()
        {
            // CloseWindow marks the close as the view model's own, so OnWindowClosing skips the
            // Closing handlers that TryClose has already run.
            if (window is not null && Control is { IsCloseRequested: true } control)
                control.CloseWindow();
        }

        void DetachWindow()
        {
            if (window is null)
                return;
            window.Closing -= Window_Closing;
            window.Closed -= Window_Closed;
            window = null;
        }

        /// <summary>
        /// Closes the attached window on its own thread (the request may come from a worker thread);
        /// with no window attached yet, AttachWindow closes it.
        /// </summary>
        void Control_CloseWindowRequested(object? sender, EventArgs e)
        {
            if (Dispatcher.CheckAccess())
                window?.Close();
            else
                Dispatcher.Invoke(() => window?.Close());
        }

        void Window_Closing(object? sender, CancelEventArgs e) => Control?.OnWindowClosing(e);

        /// <summary>
        /// The view model is told first, which clears IsCloseRequested, and then the window is
        /// unhooked.
        /// </summary>
        void Window_Closed(object? sender, EventArgs e)
        {
            Control?.OnWindowClosed();
            DetachWindow();
        }
    }
}
