using System.Windows;
using AvalonDock;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.AttachedProperties;

/// <summary>
/// Attached Type key for a Window that restores the window's saved state. When a key is set, the
/// layout saved for that type is looked up in the settings of the main window that owns this
/// window, and its state is applied through the WindowState attached property. Clearing the key
/// sets that property to null.
/// </summary>
public class ToolWindowState
{
    public static readonly DependencyProperty KeyProperty =
        DependencyProperty.RegisterAttached(
            "Key",
            typeof(Type),
            typeof(ToolWindowState),
            new PropertyMetadata(null, TypeChanged));

    public static Type GetKey(DependencyObject obj)
    {
        return (Type)obj.GetValue(KeyProperty);
    }

    public static void SetKey(DependencyObject obj, Type value)
    {
        obj.SetValue(KeyProperty, value);
    }

    private static void TypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not Window window) { return; }

        if (e.NewValue is Type type)
        {
            var index = GetWindowIndex(window);
            var layoutInfo = Settings.YMMSettings.Default.MainWindowStates[index].ToolWindowLayouts[type];
            WindowState.SetValue(window, layoutInfo.WindowState);
        }
        else
        {
            WindowState.SetValue(window, null);
        }
    }

    /// <summary>
    /// Follows the Owner chain up to the top-level window and returns that main view's Index, or 0
    /// if the top window is not a MainView with a MainViewModel.
    /// </summary>
    private static int GetWindowIndex(Window window)
    {
        if (window.Owner is not null)
        {
            return GetWindowIndex(window.Owner);
        }
        else if (window is Views.MainView mainView
            && mainView.DataContext is MainViewModel mainViewModel)
        {
            return mainViewModel.Index;
        }
        return 0;
    }
}
