using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views.AttachedProperties;

internal class SafeToolBarTray
{
    /// <summary>
    /// Attached bool for a ToolBarTray. Setting it to true turns off pixel snapping and layout
    /// rounding on the tray; setting it back to false does not restore them.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(SafeToolBarTray),
        new PropertyMetadata(false, (s, a) =>
        {
            if (a.NewValue is bool isEnable && isEnable)
            {
                // Fix: リボンでグループのタイトル行が見切れるので解決
                if (s is ToolBarTray tray)
                {
                    tray.SnapsToDevicePixels = false;
                    tray.UseLayoutRounding = false;
                }
            }
        }));

    public static bool GetIsEnabled(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
        obj.SetValue(IsEnabledProperty, value);
    }
}
