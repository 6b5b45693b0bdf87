/*
 * Builds a tiled checkerboard brush whose two colors follow the element's current theme. GetBrush
 * reads the control background and text colors from the element's resources, blends them into the
 * second color, and rebuilds the frozen brush only when those colors change. The element's Loaded
 * and Unloaded events attach and detach a ThemeManager handler, which invalidates the element's
 * rendering so the next draw can pick up the new colors.
 */
using System.Windows;
using System.Windows.Media;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Controls
{
    public sealed class CheckerBackground
    {
        /// <summary>
        /// Cell edge in device-independent units; one tile is 2×2 cells, which is 32×32.
        /// </summary>
        private const double CellSize = 16;
        // 現在のテーマによる背景色をテキスト色に少し近づけて市松模様の色を決める
        private const double AlternateBlendAmount = 0.07;

        private readonly FrameworkElement element;
        private System.Windows.Media.Brush? brush;
        /// <summary>
        /// Colors the cached brush was built from, compared on every GetBrush call.
        /// </summary>
        private Color backgroundColor;
        private Color alternateColor;

        public CheckerBackground(FrameworkElement element)
        {
            this.element = element;
            element.Loaded += OnLoaded;
            element.Unloaded += OnUnloaded;

            // テーマ変更イベントの購読を確実に行うため、既に Loaded 済みの場合もここで購読する。
            if (element.IsLoaded)
            {
                // Loaded has already fired in this case, so without this call the theme handler
                // would not be attached until the element loaded again.
                OnLoaded(element, new RoutedEventArgs());
            }
        }

        public System.Windows.Media.Brush GetBrush()
        {
            var backgroundColor = GetThemeColor(SystemColors.ControlBrushKey, SystemColors.ControlColor);
            var textColor = GetThemeColor(SystemColors.ControlTextBrushKey, SystemColors.ControlTextColor);
            // Example: background R 240 and text R 0 give 240 + (0 − 240) × 0.07 = 223.2, which
            // rounds to 223.
            var alternateColor = Blend(backgroundColor, textColor, AlternateBlendAmount);

            // The cached brush is reused until either color differs, so repeated calls under one
            // theme return the same object.
            if (brush == null || this.backgroundColor != backgroundColor || this.alternateColor != alternateColor)
            {
                brush = CreateBrush(backgroundColor, alternateColor);
                this.backgroundColor = backgroundColor;
                this.alternateColor = alternateColor;
            }

            return brush;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // 二重登録を避ける
            ThemeManager.Instance.ThemeChanged -= OnThemeChanged;
            ThemeManager.Instance.ThemeChanged += OnThemeChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ThemeManager.Instance.ThemeChanged -= OnThemeChanged;
        }

        private void OnThemeChanged(object? sender, ThemeManager.ThemeChangedEventArgs e)
        {
            element.InvalidateVisual();
        }

        private Color GetThemeColor(object resourceKey, Color fallback)
        {
            // The resource may be a SolidColorBrush or a Color; any other value, or no value,
            // falls back to the system color.
            return element.TryFindResource(resourceKey) switch
            {
                SolidColorBrush brush => brush.Color,
                Color color => color,
                _ => fallback,
            };
        }

        /// <summary>
        /// Keeps the source alpha and moves each RGB channel toward the target by the given
        /// fraction; an amount between 0 and 1 keeps the result inside the byte range.
        /// </summary>
        private static Color Blend(Color source, Color target, double amount)
        {
            return Color.FromArgb(
                source.A,
                (byte)Math.Round(source.R + (target.R - source.R) * amount),
                (byte)Math.Round(source.G + (target.G - source.G) * amount),
                (byte)Math.Round(source.B + (target.B - source.B) * amount));
        }

        private static System.Windows.Media.Brush CreateBrush(Color backgroundColor, Color alternateColor)
        {
            var backgroundBrush = new SolidColorBrush(backgroundColor);
            // Frozen brushes cannot be changed, and WPF can then share them across threads.
            backgroundBrush.Freeze();

            var cellBrush = new SolidColorBrush(alternateColor);
            cellBrush.Freeze();

            var drawingGroup = new DrawingGroup();
            // The background square fills the whole tile; the next two draw the top-left and
            // bottom-right cells, so the other two cells keep the background color.
            drawingGroup.Children.Add(new GeometryDrawing(
                backgroundBrush,
                null,
                new RectangleGeometry(new Rect(0, 0, CellSize * 2, CellSize * 2))));
            drawingGroup.Children.Add(new GeometryDrawing(
                cellBrush,
                null,
                new RectangleGeometry(new Rect(0, 0, CellSize, CellSize))));
            drawingGroup.Children.Add(new GeometryDrawing(
                cellBrush,
                null,
                new RectangleGeometry(new Rect(CellSize, CellSize, CellSize, CellSize))));

            // An absolute 32×32 viewport with Tile repeats the pattern at a fixed size whatever
            // the element's size, and Stretch.None keeps the drawing unscaled.
            var drawingBrush = new DrawingBrush(drawingGroup)
            {
                TileMode = TileMode.Tile,
                Viewport = new Rect(0, 0, CellSize * 2, CellSize * 2),
                ViewportUnits = BrushMappingMode.Absolute,
                Stretch = Stretch.None
            };
            drawingBrush.Freeze();

            return drawingBrush;
        }
    }
}
