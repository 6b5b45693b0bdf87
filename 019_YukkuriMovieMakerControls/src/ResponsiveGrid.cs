/*
 * Lays out children in flowing rows of equal-width columns. The column count comes from the
 * available width divided by ColumnMinWidth. Each child's attached Size makes it take half a
 * column, one column, or a whole row. MeasureOverride and ArrangeOverride walk the visible
 * children with the same placement rules, so the summed row heights match the positions that are
 * later arranged. Collapsed children take no space.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Controls;

public class ResponsiveGrid : Grid
{
    /// <summary>
    /// Span of a child: Half is half a column, Normal is one column, and Full is the entire row
    /// width.
    /// </summary>
    public enum Size
    {
        Half,
        Normal,
        Full
    }

    /// <summary>
    /// Attached to each child; a child that never sets it counts as Normal.
    /// </summary>
    public static readonly DependencyProperty SizeProperty = DependencyProperty.RegisterAttached(nameof(Size), typeof(Size), typeof(ResponsiveGrid), new(Size.Normal));
    public static readonly DependencyProperty ColumnMinWidthProperty = DependencyProperty.Register("ColumnMinWidth", typeof(double), typeof(ResponsiveGrid), new(250.0));
    private static readonly DependencyPropertyKey ActiveChildrenCountPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ActiveChildrenCount), typeof(int), typeof(ResponsiveGrid), new(0));
    public static readonly DependencyProperty ActiveChildrenCountProperty = ActiveChildrenCountPropertyKey.DependencyProperty;

    public static Size GetSize(DependencyObject obj)
    {
        return (Size)obj.GetValue(SizeProperty);
    }
    public static void SetSize(DependencyObject obj, Size value)
    {
        obj.SetValue(SizeProperty, value);
    }

    public double ColumnMinWidth
    {
        get => (double)GetValue(ColumnMinWidthProperty);
        set => SetValue(ColumnMinWidthProperty, value);
    }
    public int ActiveChildrenCount
    {
        get => (int)GetValue(ActiveChildrenCountProperty);
        private set => SetValue(ActiveChildrenCountPropertyKey, value);
    }

    /// <summary>
    /// Example: a width of 800 with a minimum of 250 gives 3.2, which is cast to 3 columns. A width
    /// of 200 gives 0.8, which is raised to 1.
    /// </summary>
    private int GetColumns(System.Windows.Size size)
    {
        // 列数 = 最大幅 / 最小幅
        // ただし1以下の場合は1
        return (int)Math.Max(1, size.Width / ColumnMinWidth);
    }
    /// <summary>
    /// Measures every child, collapsed ones included, and then replays the placement of the visible
    /// children to add up the row heights. The returned width is always the full constraint width.
    /// </summary>
    protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
    {
        int columns = GetColumns(constraint);
        // Example: at width 800 with 3 columns, Normal children get about 266.7 and Half children
        // about 133.3. Full children get the whole constraint.
        double width = constraint.Width / columns;
        var half = new System.Windows.Size(width / 2, constraint.Height);
        var normal = new System.Windows.Size(width, constraint.Height);
        var full = constraint;
        foreach (var child in Children.OfType<FrameworkElement>())
        {
            var size = GetSize(child);
            var measuredSize = size switch
            {
                Size.Half => half,
                Size.Normal => normal,
                Size.Full => full,
                _ => throw new NotImplementedException(),
            };
            child.Measure(measuredSize);
        }

        int columnIndex = 0;
        int columnHalfIndex = 0;
        double totalHeight = 0;
        double currentColumnHeight = 0;

        // Closes the current row by adding its tallest child to the total, then restarts at column
        // 0.
        void MoveNextRow()
        {
            columnIndex = 0;
            columnHalfIndex = 0;
            totalHeight += currentColumnHeight;
            currentColumnHeight = 0.0;
        }

        foreach (var child in Children.OfType<FrameworkElement>().Where(c => c.Visibility != Visibility.Collapsed))
        {
            var size = GetSize(child);

            if (size == Size.Full)
            {
                // If the current row is not empty, a Full child starts a new row. It then fills
                // that row so that the next child wraps below it.
                if (columnIndex != 0 || columnHalfIndex != 0)
                {
                    MoveNextRow();
                }

                columnIndex = columns;
                columnHalfIndex = 0;
            }
            else if (size == Size.Normal)
            {
                // A Normal child that follows a single Half gives up the rest of that column. If
                // that was the last column, the Normal child moves to a new row.
                if (columnHalfIndex != 0)
                {
                    columnHalfIndex = 0;
                    columnIndex++;
                    if (columnIndex == columns)
                    {
                        MoveNextRow();
                    }
                }
                columnIndex++;
                columnHalfIndex = 0;
            }
            else if (size == Size.Half)
            {
                // Two Halves share one column; only the second Half advances columnIndex.
                columnHalfIndex++;
                if (columnHalfIndex == 2)
                {
                    columnHalfIndex = 0;
                    columnIndex++;
                }
            }

            // The row is as tall as its tallest child.
            currentColumnHeight = Math.Max(currentColumnHeight, child.DesiredSize.Height);

            if (columnIndex == columns)
            {
                MoveNextRow();
            }
        }
        // Adds the last, still open row. With no visible children the height stays 0.
        totalHeight += currentColumnHeight;

        return new(constraint.Width, totalHeight);
    }

    /// <summary>
    /// Must follow the same wrapping rules as MeasureOverride, or children would be placed below
    /// the height that MeasureOverride reported.
    /// </summary>
    protected override System.Windows.Size ArrangeOverride(System.Windows.Size arrangeSize)
    {
        int columns = GetColumns(arrangeSize);
        double width = arrangeSize.Width / columns;

        int currentColumnIndex = 0;
        int currentColumnHalfIndex = 0;
        double currentRowY = 0;
        double currentRowHeight = 0;

        void MoveNextRow()
        {
            currentColumnIndex = 0;
            currentColumnHalfIndex = 0;
            currentRowY += currentRowHeight;
            currentRowHeight = 0;
        }

        foreach (var child in Children.OfType<FrameworkElement>().Where(c => c.Visibility != Visibility.Collapsed))
        {
            var size = GetSize(child);

            // Skips a half-filled column before computing the position, matching the measure pass.
            if (size == Size.Normal && currentColumnHalfIndex != 0)
            {
                currentColumnIndex++;
                currentColumnHalfIndex = 0;
                if (currentColumnIndex == columns)
                {
                    MoveNextRow();
                }
            }
            
            if (size == Size.Full)
            {
                if (currentColumnIndex != 0 || currentColumnHalfIndex != 0)
                {
                    MoveNextRow();
                }
            }
            
            // X counts whole columns plus half columns. Example: with a column width of 200,
            // column index 1 and half index 1 give 200 + 100 = 300. Each child gets its own
            // desired height, not the row height.
            var arrangeRect = new Rect(
                width * currentColumnIndex + (width / 2) * (currentColumnHalfIndex),
                currentRowY,
                size switch
                {
                    Size.Normal => width,
                    Size.Full => arrangeSize.Width,
                    Size.Half => width / 2,
                    _ => throw new NotImplementedException()
                },
                child.DesiredSize.Height
            );
            child.Arrange(arrangeRect);

            // Advances the position only after the child has been arranged; a Full child fills the
            // row.
            if (size == Size.Full)
            {
                currentColumnIndex = columns;
                currentColumnHalfIndex = 0;
            }
            else if (size == Size.Normal)
            {
                currentColumnIndex++;
                currentColumnHalfIndex = 0;
            }
            else if (size == Size.Half)
            {
                currentColumnHalfIndex++;
                if (currentColumnHalfIndex == 2)
                {
                    currentColumnIndex++;
                    currentColumnHalfIndex = 0;
                }
            }

            currentRowHeight = Math.Max(currentRowHeight, child.DesiredSize.Height);

            if (currentColumnIndex == columns)
            {
                MoveNextRow();
            }
        }

        // Always takes the whole offered size, whatever the children's total.
        return arrangeSize;
    }
}
