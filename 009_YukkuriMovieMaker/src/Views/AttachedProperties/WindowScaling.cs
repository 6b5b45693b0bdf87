using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Views.AttachedProperties;

/// <summary>
/// Attached bool for a Window that scales its whole content with the UIScale setting. The
/// ScaleTransform is set as the LayoutTransform of the window's first visual child, and its ScaleX
/// and ScaleY are both bound to YMMSettings.Default.UIScale through PercentToScaleConverter, so
/// changing the setting rescales open windows immediately. If the window is not loaded yet, the
/// transform is applied on its Loaded event instead.
/// </summary>
class WindowScaling
{
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(WindowScaling),
        new PropertyMetadata(false, OnChanged));

    public static bool GetIsEnabled(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
        obj.SetValue(IsEnabledProperty, value);
    }

    static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not Window window) { return; }

        if ((bool)e.NewValue)
        {
            // Before Loaded the window may have no visual child, so the transform is applied on
            // Loaded instead.
            if (window.IsLoaded)
            {
                SetScale(window);
            }
            else
            {
                window.Loaded += Window_Loaded;
            }
        }
        else
        {
            window.LayoutTransform = null;

        }
    }

    static void Window_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is not Window window) { return; }

        // The handler removes itself, so the scale is applied only once per enabling.
        window.Loaded -= Window_Loaded;
        SetScale(window);
    }

    static void SetScale(Window window)
    {
        // Returns without scaling if the window has no visual child or the first child is not a
        // FrameworkElement.
        if (window is null
            || VisualTreeHelper.GetChildrenCount(window) is 0
            || VisualTreeHelper.GetChild(window, 0) is not FrameworkElement root)
        {
            return;
        }

        var scaleTransform = new ScaleTransform();
        // X and Y are bound separately to the same setting, so the content always scales evenly in
        // both directions.
        BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, new Binding(nameof(YMMSettings.UIScale))
        {
            Source = YMMSettings.Default,
            Converter = new PercentToScaleConverter()
        });
        BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, new Binding(nameof(YMMSettings.UIScale))
        {
            Source = YMMSettings.Default,
            Converter = new PercentToScaleConverter()
        });
        // LayoutTransform, unlike RenderTransform, takes part in measure and arrange, so the
        // content is laid out at its scaled size.
        root.LayoutTransform = scaleTransform;
    }
}
