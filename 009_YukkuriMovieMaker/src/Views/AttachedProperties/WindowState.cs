/*
 * Setting Value on a window applies the saved state to it and hooks its size, location and state
 * events, which write the window's values back into that same object. Clearing or replacing the
 * value unhooks the handlers first, so a window never writes into two states.
 */
using System.Windows;

namespace YukkuriMovieMaker.Views.AttachedProperties
{
    /// <summary>
    /// Keeps a window and a saved Settings.WindowState together: the window takes the saved size,
    /// position and maximized state when the value is set, and writes them back as it changes.
    /// </summary>
    class WindowState
    {
        /// <summary>
        /// The default is null; setting the value on anything but a Window does nothing.
        /// </summary>
        public static readonly DependencyProperty ValueProperty
            = DependencyProperty.RegisterAttached(
                "Value",
                typeof(Settings.WindowState),
                typeof(WindowState),
                new UIPropertyMetadata(null, OnPropertyChanged));

        public static Settings.WindowState? GetValue(DependencyObject obj)
        {
            return (Settings.WindowState?)obj.GetValue(ValueProperty);
        }
        public static void SetValue(DependencyObject obj, Settings.WindowState? value)
        {
            obj.SetValue(ValueProperty, value);
        }

        static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Window window)
                return;
            // Unhooked first, so setting the value again does not subscribe twice and setting null
            // stops the write-back.
            window.SizeChanged -= Window_Changed;
            window.LocationChanged -= Window_Changed;
            window.StateChanged -= Window_Changed;
            if (e.NewValue is not Settings.WindowState state)
                return;

            state.BringWindowIntoScreen();
            window.Width = state.Width;
            window.Height = state.Height;
            // A NaN X or Y leaves the window's own startup location in place.
            if (!double.IsNaN(state.X) && !double.IsNaN(state.Y))
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = state.X;
                window.Top = state.Y;
            }
            if (state.IsMaximized)
                window.WindowState = System.Windows.WindowState.Maximized;

            window.SizeChanged += Window_Changed;
            window.LocationChanged += Window_Changed;
            window.StateChanged += Window_Changed;
        }

        static void Window_Changed(object? sender, EventArgs e)
        {
            if (sender is not Window window || GetValue(window) is not Settings.WindowState state)
                return;
            state.IsMaximized = window.WindowState == System.Windows.WindowState.Maximized;
            // Size and position are saved only in the Normal state: a window maximized and then
            // closed keeps its earlier normal bounds with IsMaximized true, and a minimized one
            // sets IsMaximized false but keeps its last bounds.
            if (window.WindowState != System.Windows.WindowState.Normal)
                return;
            state.Width = window.ActualWidth;
            state.Height = window.ActualHeight;
            state.X = window.Left;
            state.Y = window.Top;
        }
    }
}
