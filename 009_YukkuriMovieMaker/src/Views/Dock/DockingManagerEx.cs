/*
 * Defines the attached bool property IsShowDocumentTabHeaders, which can be stored on any
 * DependencyObject. It defaults to true through its metadata.
 */
using AvalonDock;
using System.Windows;

namespace YukkuriMovieMaker.Views.Dock
{
    class DockingManagerEx
    {
        /// <summary>
        /// An object that never had the value set returns the default true, so the cast to bool
        /// does not see null.
        /// </summary>
        public static bool GetIsShowDocumentTabHeaders(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsShowDocumentTabHeadersProperty);
        }

        /// <summary>
        /// Stored through SetValue, so the value can also be set by a style or binding.
        /// </summary>
        public static void SetIsShowDocumentTabHeaders(DependencyObject obj, bool value)
        {
            obj.SetValue(IsShowDocumentTabHeadersProperty, value);
        }

        // Using a DependencyProperty as the backing store for IsShowDocumentTabHeaders.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsShowDocumentTabHeadersProperty =
            DependencyProperty.RegisterAttached("IsShowDocumentTabHeaders", typeof(bool), typeof(DockingManagerEx), new PropertyMetadata(true));
    }
}
