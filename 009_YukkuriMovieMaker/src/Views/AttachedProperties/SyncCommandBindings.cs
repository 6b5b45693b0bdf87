/*
 * Attached bool for a Window that copies its owner's command bindings into it, so commands bound
 * on the owner also work while this window has focus. The copy is made when the property changes
 * and again each time the window is activated. Sync keeps the window's first four bindings,
 * replaces all later ones with the owner's bindings, and does nothing when the window has no owner
 * or the bindings already match.
 */
using System.Windows;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.AttachedProperties;

internal class SyncCommandBindings
{
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(SyncCommandBindings),
        new PropertyMetadata(false, OnIsEnabledChanged));

    public static bool GetIsEnabled(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
        obj.SetValue(IsEnabledProperty, value);
    }

    private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not Window window) { return; }
        // The handler is detached first, so repeated changes never add it twice.
        if ((bool)e.OldValue)
        {
            window.Activated -= Window_Activated;
        }
        // The bindings are emptied on every change, so the Sync that follows has no leading
        // bindings to keep and copies only the owner's bindings.
        window.CommandBindings.Clear();
        if ((bool)e.NewValue)
        {
            window.Activated += Window_Activated;
        }
        Sync(window);
    }

    private static void Window_Activated(object? sender, EventArgs e)
    {
        if (sender is not Window window) { return; }
        Sync(window);
    }

    /// <summary>
    /// 有効なウィンドウにつなげている状態で最初のいくつかは固定のキーバインディングが存在するため、それらを除いて
    /// 同期する
    /// </summary>
    private static void Sync(Window window)
    {
        var skipCount = 4;
        if (window.Owner is null) { return; }
        var bindingsToSkip = window.CommandBindings.OfType<CommandBinding>().Skip(skipCount);
        var ownerBindings = window.Owner.CommandBindings.OfType<CommandBinding>();
        // The comparison is on the same binding objects in the same order; if they match, nothing
        // is rebuilt.
        if (bindingsToSkip.SequenceEqual(ownerBindings)) { return; }

        // The leading bindings are copied into a list before Clear. For example, with 4 fixed
        // bindings plus 3 old copies, and 5 bindings on the owner, the result is the 4 fixed
        // bindings followed by the 5 from the owner.
        var temp = new List<CommandBinding>(window.CommandBindings.OfType<CommandBinding>().Take(skipCount));
        window.CommandBindings.Clear();
        foreach(var c in temp)
        {
            window.CommandBindings.Add(c);
        }
        foreach (CommandBinding c in window.Owner.CommandBindings)
        {
            window.CommandBindings.Add(c);
        }
    }
}
