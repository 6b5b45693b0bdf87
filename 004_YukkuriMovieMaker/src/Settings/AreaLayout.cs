/*
 * Holds one screen area's size, docking side, order and windowed flag, and keeps the constructor's
 * values as defaults that ResetLayout restores. The window state object is fixed at construction
 * and is reset separately through ResetWindowState, which passes whether the area is not windowed.
 */
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    public class AreaLayout : Bindable
    {
        private int order;
        private readonly double defaultWidth;
        private readonly double defaultHeight;
        private readonly int defaultOrder;
        private readonly Dock defaultDock;
        private Dock dock = Dock.Top;
        private double width = 200;
        private double height = 200;
        private bool isWindowed;

        public int Order
        {
            get => order;
            set => Set(ref order, value);
        }
        public Dock Dock { get => dock; set => Set(ref dock, value); }
        public double Width { get => width; set => Set(ref width, value); }
        public double Height { get => height; set => Set(ref height, value); }
        public bool IsWindowed { get => isWindowed; set => Set(ref isWindowed, value); }
        public WindowState WindowState { get; }

        public AreaLayout(double width, double height, int order, Dock dock, WindowState windowState)
        {
            // Each chained assignment stores the argument twice: once as the restorable default
            // and once as the current value.
            Width = defaultWidth = width;
            Height = defaultHeight = height;
            Order = defaultOrder = order;
            Dock = defaultDock = dock;
            WindowState = windowState;
        }

        public void ResetLayout()
        {
            Width = defaultWidth;
            Height = defaultHeight;
            Order = defaultOrder;
            Dock = defaultDock;
            // IsWindowed has no stored default, so a reset always returns the area to its docked
            // state.
            IsWindowed = false;
        }

        public void ResetWindowState()
        {
            // The flag is inverted, so a docked area passes true and a windowed one passes false.
            WindowState.Reset(!IsWindowed);
        }
    }
}
