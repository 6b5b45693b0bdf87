/*
 * Attached TaskbarItemInfo that is forwarded to a Window's own TaskbarItemInfo. The value is
 * applied only if the window is visible when the property changes, and a NotImplementedException
 * from the setter is ignored.
 */
using System.Windows;
using System.Windows.Shell;

namespace YukkuriMovieMaker.Views.AttachedProperties
{
    class SafeTaskbarItemInfo
    {
        public static readonly DependencyProperty ValueProperty
            = DependencyProperty.RegisterAttached(
                "Value",
                typeof(TaskbarItemInfo),
                typeof(SafeTaskbarItemInfo),
                new UIPropertyMetadata(null, OnPropertyChanged));

        public static TaskbarItemInfo GetValue(DependencyObject obj)
        {
            return (TaskbarItemInfo)obj.GetValue(ValueProperty);
        }
        public static void SetValue(DependencyObject obj, TaskbarItemInfo value)
        {
            obj.SetValue(ValueProperty, value);
        }
        static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Window win)
            {
                return;
            }
            // A value set while the window is hidden is not applied later, because nothing
            // reapplies it when the window is shown.
            if (!win.IsVisible)
            {
                return;
            }

            try
            {
                win.TaskbarItemInfo = (TaskbarItemInfo)e.NewValue;
            }catch(NotImplementedException)
            {
            }
        }
    }
}
