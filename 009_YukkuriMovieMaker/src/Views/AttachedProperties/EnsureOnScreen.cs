/*
 * Attached bool for a Window that pulls the window back into the visible screen area. Turning it
 * on checks the position at once and again on every visibility change. Ensure only acts on a
 * visible window in the Normal state; it passes the window's size and position to
 * Settings.WindowState, and if BringWindowIntoScreen reports a move, the adjusted left and top are
 * copied back while the size is left as it is.
 */
using System.Windows;

namespace YukkuriMovieMaker.Views.AttachedProperties;

class EnsureOnScreen
{
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(EnsureOnScreen),
        new PropertyMetadata(false, IsEnabledChanged));

    public static bool GetIsEnabled(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
        obj.SetValue(IsEnabledProperty, value);
    }

    private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Elements other than Window are ignored.
        if (d is not Window window) { return; }

        if ((bool)e.NewValue)
        {
            window.IsVisibleChanged += IsVisibleChanged;
            Ensure(window);
        }
        else
        {
            // Turning the property off only stops future checks; a position already corrected is
            // kept.
            window.IsVisibleChanged -= IsVisibleChanged;

        }
    }

    private static void Window_LocationChanged(object sender, EventArgs e)
    {
        if (sender is not Window window) { return; }

        Ensure(window);
    }

    private static void Window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (sender is not Window window) { return; }

        Ensure(window);
    }

    private static void IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not Window window) { return; }

        Ensure(window);
    }

    private static void Ensure(Window window)
    {
        if (!window.IsVisible)
        {
            return;
        }
        // Maximized or minimized windows are skipped, since their Left and Top do not describe
        // where they appear.
        if (window.WindowState != System.Windows.WindowState.Normal)
        {
            return;
        }

        var ws = new Settings.WindowState(window.Width, window.Height, window.Left, window.Top, false);

        // Only X and Y are written back.
        if (ws.BringWindowIntoScreen())
        {
            window.Left = ws.X;
            window.Top = ws.Y;
        }
    }
}
