using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// A window's saved size and position. NaN for X and Y means "not placed yet": the window
    /// opens where the system puts it.
    /// </summary>
    public class WindowState : Bindable
    {
        readonly double defaultWidth;
        readonly double defaultHeight;
        double width;
        double height;
        double x = double.NaN;
        double y = double.NaN;
        bool isMaximized;

        public double Width { get => width; set => Set(ref width, value); }
        public double Height { get => height; set => Set(ref height, value); }
        public double X { get => x; set => Set(ref x, value); }
        public double Y { get => y; set => Set(ref y, value); }
        public bool IsMaximized { get => isMaximized; set => Set(ref isMaximized, value); }

        public WindowState(double width, double height)
        {
            Width = defaultWidth = width;
            Height = defaultHeight = height;
        }

        public WindowState(double width, double height, double x, double y, bool isMaximized) : this(width, height)
        {
            X = x;
            Y = y;
            IsMaximized = isMaximized;
        }

        /// <summary>
        /// Forgets the position and the maximized state; with resetSize the size goes back to the
        /// one given at construction too.
        /// </summary>
        public void Reset(bool resetSize)
        {
            X = double.NaN;
            Y = double.NaN;
            IsMaximized = false;
            if (resetSize)
            {
                Width = defaultWidth;
                Height = defaultHeight;
            }
        }

        /// <summary>
        /// Moves the position so that the window lies inside the virtual screen (its top-left
        /// corner first when it is larger). Returns true when X or Y changed.
        /// </summary>
        public bool BringWindowIntoScreen()
        {
            if (double.IsNaN(X) || double.IsNaN(Y))
                return false;
            var left = SystemParameters.VirtualScreenLeft;
            var top = SystemParameters.VirtualScreenTop;
            var right = left + SystemParameters.VirtualScreenWidth;
            var bottom = top + SystemParameters.VirtualScreenHeight;
            var newX = Math.Max(left, Math.Min(X, right - Width));
            var newY = Math.Max(top, Math.Min(Y, bottom - Height));
            if (newX == X && newY == Y)
                return false;
            X = newX;
            Y = newY;
            return true;
        }
    }
}
