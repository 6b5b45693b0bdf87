/*
 * Grid-derived panel that lays its children out row by row in equal-width columns. The column
 * count is how many ColumnMinWidth widths fit across, with at least one. Each FrameworkElement
 * child takes half a column, one column or the whole row, according to its attached Size. A row
 * ends when its columns are full, and the row is as tall as its tallest child. MeasureOverride and
 * ArrangeOverride repeat the same placement walk, so the measured height matches the arranged rows
 * only while the two walks stay identical. Collapsed children take no space.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Controls
{
    public class ResponsiveGrid : Grid
    {
        public enum Size
        {
            Half = 0,
            Normal = 1,
            Full = 2,
        }

        public static readonly DependencyProperty SizeProperty = DependencyProperty.RegisterAttached(
            "Size", typeof(Size), typeof(ResponsiveGrid), new PropertyMetadata(Size.Normal));

        public static Size GetSize(DependencyObject obj) =>
            (Size)obj.GetValue(SizeProperty);

        public static void SetSize(DependencyObject obj, Size value) =>
            obj.SetValue(SizeProperty, value);

        // カラム有効幅の最小値
        public static readonly DependencyProperty ColumnMinWidthProperty = DependencyProperty.Register(
            nameof(ColumnMinWidth), typeof(double), typeof(ResponsiveGrid), new PropertyMetadata(250d));

        /// <summary>
        /// Dividing the available width by this value and truncating gives the column count; the
        /// default is 250.
        /// </summary>
        public double ColumnMinWidth
        {
            get => (double)GetValue(ColumnMinWidthProperty);
            set => SetValue(ColumnMinWidthProperty, value);
        }
        private static readonly DependencyPropertyKey ActiveChildrenCountPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(ActiveChildrenCount), typeof(int), typeof(ResponsiveGrid), new PropertyMetadata(0));

        public static readonly DependencyProperty ActiveChildrenCountProperty = ActiveChildrenCountPropertyKey.DependencyProperty;

        public int ActiveChildrenCount
        {
            get => (int)GetValue(ActiveChildrenCountProperty);
            private set => SetValue(ActiveChildrenCountPropertyKey, value);
        }

        /// <summary>
        /// The result is clamped to at least 1 before it is truncated, so a narrow panel still gets
        /// one column. Example: 800 / 250 = 3.2 gives 3 columns of about 266.7 each, and 200 / 250
        /// = 0.8 gives 1 column of 200.
        /// </summary>
        private int GetColumns(System.Windows.Size size)
        {
            return (int)Math.Max(1, size.Width / ColumnMinWidth);
        }

        /// <summary>
        /// Measures each child with a width of half a column, one column or the full constraint,
        /// according to its Size, while keeping the constraint's height. It then walks the visible
        /// children to add up the row heights.
        /// </summary>
        protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
        {
            var columns = GetColumns(constraint);
            var columnWidth = constraint.Width / columns;
            var halfWidthConstraint = new System.Windows.Size(columnWidth / 2, constraint.Height);
            var normalWidthConstrain = new System.Windows.Size(columnWidth, constraint.Height);
            var fullWidthConstrain = constraint;
            // Collapsed children are measured here too; only the placement walk below skips them.
            foreach (var child in Children.OfType<FrameworkElement>())
            {
                var c = GetSize(child) switch
                {
                    Size.Half => halfWidthConstraint,
                    Size.Normal => normalWidthConstrain,
                    Size.Full => fullWidthConstrain,
                    _ => throw new NotImplementedException(),
                };
                child.Measure(c);
            }
            var columnIndex = 0;
            var columnHalfIndex = 0;
            var totalHeight = 0.0;
            var currentColumnHeight = 0.0;
            // Closes the current row: its tallest height is added to the total, and both the
            // column cursor and the half-column cursor return to zero.
            void MoveNextRow()
            {
                columnIndex = 0;
                columnHalfIndex = 0;
                totalHeight += currentColumnHeight;
                currentColumnHeight = 0;
            }
            foreach (var child in Children.OfType<FrameworkElement>())
            {
                if (child.Visibility == Visibility.Collapsed)
                {
                    //非表示要素は除外
                    continue;
                }
                var size = GetSize(child);
                if (size == Size.Full)
                {
                    // A Full child never shares a row. A partly used row is closed first, and
                    // setting columnIndex to columns makes the check below close the row again
                    // after this child's height is counted.
                    if (columnIndex != 0 || columnHalfIndex != 0)
                    {
                        MoveNextRow();
                    }
                    columnIndex = columns;
                    columnHalfIndex = 0;
                }
                else if (size == Size.Normal)
                {
                    // A Normal child cannot sit in a half-used column, so the leftover half is
                    // skipped. If that fills the row, the row closes before this child, and this
                    // child's height goes to the next row.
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
                    // Two Half children fill one column; after the first one, the cursor waits in
                    // the middle of the column.
                    columnHalfIndex++;
                    if (columnHalfIndex == 2)
                    {
                        columnHalfIndex = 0;
                        columnIndex++;
                    }
                }
                currentColumnHeight = Math.Max(currentColumnHeight, child.DesiredSize.Height);
                if (columnIndex == columns)
                {
                    MoveNextRow();
                }
            }
            // Adds the last, unfinished row. An empty panel measures as zero height, and the full
            // offered width is always requested.
            totalHeight += currentColumnHeight;
            return new(constraint.Width, totalHeight);
        }


        /// <summary>
        /// Places children with the same cursor walk as MeasureOverride. Example: a width of 900
        /// with ColumnMinWidth 250 gives three columns of 300. Children Half, Half, Normal, Half
        /// land at x = 0, 150, 300 and 600, with widths 150, 150, 300 and 150. A Normal child after
        /// them skips the open half, which fills the row, so it starts the next row at x = 0.
        /// </summary>
        protected override System.Windows.Size ArrangeOverride(System.Windows.Size arrangeSize)
        {
            var columns = GetColumns(arrangeSize);
            var columnWidth = arrangeSize.Width / columns;
            var currentColumnIndex = 0;
            var currentColumnHalfIndex = 0;
            var currentRowY = 0.0;
            var currentRowHeight = 0.0;
            void MoveNextRow()
            {
                currentColumnIndex = 0;
                currentColumnHalfIndex = 0;
                currentRowY += currentRowHeight;
                currentRowHeight = 0;
            }

            foreach (var child in Children.OfType<FrameworkElement>())
            {
                if (child.Visibility == Visibility.Collapsed)
                {
                    //非表示要素は除外
                    child.Arrange(new(0, 0, 0, 0));
                    // The cursors are left untouched, so a collapsed child uses up no slot.
                    continue;
                }
                var size = GetSize(child);
                if (size == Size.Normal && currentColumnHalfIndex != 0)
                {
                    //中の大きさの要素の前に半分の要素が残っている場合に備えて移動する。
                    currentColumnIndex++;
                    currentColumnHalfIndex = 0;
                    if (currentColumnIndex == columns)
                    {
                        MoveNextRow();
                    }
                }
                // Each rect starts at columnWidth times the column cursor plus half a column for a
                // pending half, at the current row's top. Its height is the child's own
                // DesiredSize, not the row's height.
                if (size == Size.Full)
                {
                    //大の大きさを入れる場合、状態を初期化して次の行を入れる。
                    if (currentColumnIndex != 0 || currentColumnHalfIndex != 0)
                    {
                        MoveNextRow();
                    }
                }
                //要素を設定する
                child.Arrange(new Rect(
                    columnWidth * currentColumnIndex + ((columnWidth / 2) * currentColumnHalfIndex),
                    currentRowY,
                    size switch
                    {
                        Size.Normal => columnWidth,
                        Size.Full => arrangeSize.Width,
                        Size.Half => columnWidth / 2,
                        _ => throw new NotImplementedException(),
                    },
                    child.DesiredSize.Height));
                //次の要素のために状態を変更する
                if (size == Size.Full)
                {
                    //大の大きさの場合は次の行に映る状態にする
                    currentColumnIndex = columns;
                    // With the column cursor at columns, the check at the end of the loop closes
                    // the row right after the Full child.
                    currentColumnHalfIndex = 0;
                }
                else if (size == Size.Normal)
                {
                    //中の大きさの場合は次のカラムに映る状態にする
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
                //高さを計算
                currentRowHeight = Math.Max(currentRowHeight, child.DesiredSize.Height);
                // Closing the row here puts the next child's top below this row's tallest child.
                if (currentColumnIndex == columns)
                {
                    MoveNextRow();
                }
            }
            return arrangeSize;
        }
    }
}
