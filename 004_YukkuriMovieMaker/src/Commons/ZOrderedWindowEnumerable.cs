/*
 * Wraps a sequence of windows and enumerates it through ZOrderedWindowEnumerator, with helpers
 * that select the application's main windows.
 */
using System.Collections;
using System.Windows;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Commons
{
    public class ZOrderedWindowEnumerable : IEnumerable<Window>
    {
        /// <summary>
        /// The sequence is stored as given and is read again each time GetEnumerator is called.
        /// </summary>
        private IEnumerable<Window> windows;

        public ZOrderedWindowEnumerable(IEnumerable<Window> windows)
        {
            this.windows = windows;
        }

        public static ZOrderedWindowEnumerable CreateMainWindows()
        {
            // Main windows are those whose DataContext implements IMainViewModel; the filter is
            // lazy, so it reads Application.Current.Windows when enumeration starts.
            return new(Application.Current.Windows.OfType<Window>().Where(x => x.DataContext is IMainViewModel));
        }
        public static Window? GetTopMainWindow()
        {
            // Returns whichever main window ZOrderedWindowEnumerator yields first, or null when
            // none exists.
            return CreateMainWindows().FirstOrDefault();
        }
        public IEnumerator<Window> GetEnumerator()
        {
            return new ZOrderedWindowEnumerator(this.windows);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
