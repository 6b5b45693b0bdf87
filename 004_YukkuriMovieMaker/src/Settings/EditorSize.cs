/*
 * Holds an editor popup's width and height, whose setters keep them at least 200 by 100, and
 * shrinks them to fit the screen before the popup opens.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using WinForms = System.Windows.Forms;

namespace YukkuriMovieMaker.Settings
{
    public class EditorSize : Bindable
    {
        double width = 350;
        public double Width { get => width; set => Set(ref width, Math.Max(value, 200)); }

        double height = 200;
        public double Height { get => height; set => Set(ref height, Math.Max(value, 100)); }

        public virtual void FixPopupSize(UIElement element)
        {
            var window = Window.GetWindow(element);
            if (window != null)
            {
                //現在の画面を取得
                var windowHandle = new WindowInteropHelper(window).Handle;
                var displayArea = WinForms.Screen.FromHandle(windowHandle).WorkingArea;
                var source = HwndSource.FromHwnd(windowHandle);
                var dpi = VisualTreeHelper.GetDpi(source.RootVisual);
                // Work-area sizes are device pixels, so dividing by the DPI scale gives layout
                // units: a 1920-wide area at 150% gives 1280, capped at 1260 after the 20 margin;
                // the setter's floor still wins on tiny screens.
                Width = Math.Min(Width, displayArea.Width / dpi.DpiScaleX - 20);
                Height = Math.Min(Height, displayArea.Height / dpi.DpiScaleY - 20);
            }
            else
            {
                // With no host window there is no screen to measure, so fixed caps of 1900 by 860
                // apply.
                Width = Math.Min(width, 1900);
                Height = Math.Min(Height, 860);
            }
        }
    }
}
