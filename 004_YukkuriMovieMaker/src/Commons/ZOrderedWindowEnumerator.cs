using System.Collections;
using System.Windows.Interop;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Walks the desktop's top-level windows from the top of the Z order down and yields the given
    /// windows in that order; windows without a handle yet come last, in their given order.
    /// </summary>
    public class ZOrderedWindowEnumerator : IEnumerator<Window>
    {
        readonly IEnumerator<Window> ordered;

        public ZOrderedWindowEnumerator(IEnumerable<Window> windows)
        {
            ordered = Order(windows.ToList()).GetEnumerator();
        }

        static IEnumerable<Window> Order(List<Window> windows)
        {
            var byHandle = new Dictionary<nint, Window>();
            foreach (var window in windows)
            {
                var handle = new WindowInteropHelper(window).Handle;
                if (handle != 0)
                    byHandle.TryAdd(handle, window);
            }
            var result = new List<Window>();
            for (var hwnd = PInvoke.GetTopWindow(HWND.Null); !hwnd.IsNull && result.Count < byHandle.Count; hwnd = PInvoke.GetWindow(hwnd, GET_WINDOW_CMD.GW_HWNDNEXT))
            {
                if (byHandle.TryGetValue(hwnd, out var window))
                    result.Add(window);
            }
            return result.Concat(windows.Where(x => !result.Contains(x)));
        }

        public Window Current => ordered.Current;
        object IEnumerator.Current => Current;
        public bool MoveNext() => ordered.MoveNext();
        public void Reset() => ordered.Reset();
        public void Dispose() => ordered.Dispose();
    }
}
