/*
 * When the attached popup opens, the Win32 window hosting the popup's content is given keyboard
 * focus with SetFocus. The Opened handler is added on attach and removed on detach.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Microsoft.Xaml.Behaviors;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace YukkuriMovieMaker.Views.Behaviors
{
    public class FocusablePopupBehavior : Behavior<Popup>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Opened += AssociatedObject_Opened;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Opened -= AssociatedObject_Opened;
        }

        private void AssociatedObject_Opened(object? sender, EventArgs e)
        {
            var hwndSource = (HwndSource)PresentationSource.FromVisual(AssociatedObject.Child);
            // FromVisual returns null while the child has no presentation source, and focus is
            // then left alone.
            if (hwndSource != null)
            {
                PInvoke.SetFocus((HWND)hwndSource.Handle);
            }
        }
    }
}
