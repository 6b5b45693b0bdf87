/*
 * Settings view listing PluginTypeGroupSettingRow items in a ListBox, where group names are edited
 * in editable combo boxes and rows are reordered by dragging a handle. A press on a handle records
 * the row, and moving past the system drag distance starts the drag. BeginDrag snapshots the
 * order, starts an auto-scroll timer, hooks Escape and captures the mouse, and UpdateDrag moves
 * the row to the index under the pointer. EndDrag either reports the new TypeName order through
 * setOrder when it changed or restores the snapshot on cancel (Escape, lost capture, unload).
 * Pending group-name text is committed on focus loss, before a drag starts and on unload.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// PluginTypeGroupSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class PluginTypeGroupSettingView : UserControl
    {
        /// <summary>
        /// Ticks every 30 ms during a drag, so the list keeps scrolling and the row keeps following
        /// the pointer even while the mouse is still.
        /// </summary>
        private readonly DispatcherTimer autoScrollTimer = new(DispatcherPriority.Input)
        {
            Interval = TimeSpan.FromMilliseconds(30),
        };

        private readonly Action<FavoriteDisplayMode>? setFavoriteDisplayMode;
        private readonly Action<IEnumerable<string>> setOrder;
        private readonly ObservableCollection<PluginTypeGroupSettingRow> rows;
        /// <summary>
        /// Splits one row's GroupName into several suggestions; when null, the whole name is one
        /// suggestion.
        /// </summary>
        private readonly Func<string, IEnumerable<string>>? groupNameSplitter;

        /// <summary>
        /// draggingRow is set on every handle press, but isDragging only turns true past the drag
        /// threshold. orderBeforeDrag is non-null only while a drag is running.
        /// </summary>
        private Point dragStartPosition;
        private PluginTypeGroupSettingRow? draggingRow;
        private List<PluginTypeGroupSettingRow>? orderBeforeDrag;
        private bool isDragging;
        private Window? dragKeyHandlerWindow;
        private ComboBox? editingGroupNameComboBox;

        public PluginTypeGroupSettingView(
            IEnumerable<PluginTypeGroupSettingRow> rows,
            Func<FavoriteDisplayMode>? getFavoriteDisplayMode,
            Action<FavoriteDisplayMode>? setFavoriteDisplayMode,
            Action<IEnumerable<string>> setOrder,
            Func<string, IEnumerable<string>>? groupNameSplitter = null,
            string? groupNameColumnHeaderText = null)
        {
            this.setFavoriteDisplayMode = setFavoriteDisplayMode;
            this.setOrder = setOrder;
            this.groupNameSplitter = groupNameSplitter;

            InitializeComponent();

            // Copied into an ObservableCollection so that Move calls show up in the ListBox.
            var observableRows = new ObservableCollection<PluginTypeGroupSettingRow>();
            foreach (var row in rows)
            {
                observableRows.Add(row);
            }
            this.rows = observableRows;
            listBox.ItemsSource = this.rows;

            if (groupNameColumnHeaderText is not null)
            {
                groupNameColumnHeader.Text = groupNameColumnHeaderText;
            }

            // The panel is shown only when both delegates exist. The handler is attached after the
            // initial selection is set, so loading the current mode does not write it back.
            if (getFavoriteDisplayMode is null || setFavoriteDisplayMode is null)
            {
                favoriteDisplayModePanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                var currentMode = getFavoriteDisplayMode();
                // Picks the item whose Tag equals the current mode; with no match nothing is
                // selected.
                favoriteDisplayModeComboBox.SelectedItem = favoriteDisplayModeComboBox.Items
                    .OfType<ComboBoxItem>()
                    .FirstOrDefault(x => Equals(x.Tag, currentMode));
                favoriteDisplayModeComboBox.SelectionChanged += FavoriteDisplayModeComboBox_SelectionChanged;
            }

            Unloaded += PluginTypeGroupSettingView_Unloaded;
        }

        /// <summary>
        /// Leaving the tree cancels a running drag, restoring the old order, and commits any group
        /// name still being typed.
        /// </summary>
        private void PluginTypeGroupSettingView_Unloaded(object sender, RoutedEventArgs e)
        {
            EndDrag(commit: false);
            draggingRow = null;
            CommitGroupName(editingGroupNameComboBox);
            editingGroupNameComboBox = null;
        }

        /// <summary>
        /// Pushes the combo box text into the row through its Text binding, only when it differs.
        /// UpdateTarget then re-reads the row, so the box shows what the setter actually stored. A
        /// null box, or one without a row DataContext, is ignored.
        /// </summary>
        private void CommitGroupName(ComboBox? comboBox)
        {
            if (comboBox?.DataContext is not PluginTypeGroupSettingRow row)
            {
                return;
            }
            if (row.GroupName == comboBox.Text)
            {
                return;
            }
            var bindingExpression = comboBox.GetBindingExpression(ComboBox.TextProperty);
            bindingExpression?.UpdateSource();
            bindingExpression?.UpdateTarget();
        }

        private void FavoriteDisplayModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (favoriteDisplayModeComboBox.SelectedItem is ComboBoxItem comboBoxItem
                && comboBoxItem.Tag is FavoriteDisplayMode mode)
            {
                setFavoriteDisplayMode?.Invoke(mode);
            }
        }

        /// <summary>
        /// Enter with the dropdown closed hands focus to FocusHelper.FocusWindowContent and is
        /// marked handled. With the dropdown open, Enter is left to the combo box to pick an item.
        /// </summary>
        private void GroupNameComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key is Key.Enter
                && sender is ComboBox comboBox
                && !comboBox.IsDropDownOpen)
            {
                FocusHelper.FocusWindowContent(comboBox);
                e.Handled = true;
            }
        }

        private void GroupNameComboBox_GotFocus(object sender, RoutedEventArgs e)
        {
            editingGroupNameComboBox = sender as ComboBox;
        }

        /// <summary>
        /// Cleared only while it still points to this box, so a newer box that has already taken
        /// over is kept.
        /// </summary>
        private void GroupNameComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is not ComboBox comboBox)
            {
                return;
            }
            if (editingGroupNameComboBox == comboBox)
            {
                editingGroupNameComboBox = null;
            }
            CommitGroupName(comboBox);
        }

        /// <summary>
        /// Rebuilt on each opening from all rows: names are split, blank or whitespace ones
        /// dropped, duplicates removed, and the rest sorted by CompareText. Without a splitter,
        /// groups "B", "", "A", "B" give "A" and "B".
        /// </summary>
        private void GroupNameComboBox_DropDownOpened(object sender, EventArgs e)
        {
            if (sender is not ComboBox comboBox)
            {
                return;
            }

            comboBox.ItemsSource = rows
                .SelectMany(x => groupNameSplitter?.Invoke(x.GroupName) ?? [x.GroupName])
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Distinct()
                .OrderBy(x => x, new CompareText())
                .ToList();
        }

        /// <summary>
        /// Only records the row and start point; the drag begins later in ListBox_PreviewMouseMove.
        /// </summary>
        private void DragHandle_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            draggingRow = (sender as FrameworkElement)?.DataContext as PluginTypeGroupSettingRow;
            dragStartPosition = e.GetPosition(listBox);
        }

        private void ListBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A released button seen here, for example after release outside the list, ends any
            // drag as committed.
            if (e.LeftButton is not MouseButtonState.Pressed)
            {
                EndDrag(commit: true);
                draggingRow = null;
                return;
            }

            var position = e.GetPosition(listBox);
            if (!isDragging)
            {
                // A drag starts once either axis reaches its system minimum. With a minimum of 4,
                // a move of 3 px horizontally and 5 px vertically starts it.
                if (draggingRow is null
                    || (Math.Abs(position.X - dragStartPosition.X) < SystemParameters.MinimumHorizontalDragDistance
                        && Math.Abs(position.Y - dragStartPosition.Y) < SystemParameters.MinimumVerticalDragDistance))
                {
                    return;
                }
                BeginDrag();
            }
            UpdateDrag(position);
        }

        private void ListBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The release is swallowed only after a real drag, so ordinary clicks still reach the
            // list.
            if (isDragging)
            {
                e.Handled = true;
            }
            EndDrag(commit: true);
            draggingRow = null;
        }

        private void BeginDrag()
        {
            // Pending group text is written before rows move. The snapshot is a separate list for
            // cancel and change detection.
            CommitGroupName(editingGroupNameComboBox);
            orderBeforeDrag = [.. rows];
            isDragging = true;
            autoScrollTimer.Tick += AutoScrollTimer_Tick;
            autoScrollTimer.Start();
            dragKeyHandlerWindow = Window.GetWindow(this);
            // handledEventsToo lets Escape cancel even when a focused control already handled the
            // key.
            dragKeyHandlerWindow?.AddHandler(Keyboard.PreviewKeyDownEvent, new KeyEventHandler(Window_PreviewKeyDownWhileDragging), handledEventsToo: true);
            listBox.LostMouseCapture += ListBox_LostMouseCapture;
            // Capturing keeps moves outside the list arriving, and losing the capture cancels the
            // drag through ListBox_LostMouseCapture.
            Mouse.Capture(listBox, CaptureMode.Element);
        }

        private void UpdateDrag(Point position)
        {
            if (!isDragging || draggingRow is null)
            {
                return;
            }
            // Keeps Y inside the list so a pointer above or below maps to an edge row. For a
            // height of 300, Y -15 becomes 0 and Y 340 becomes 299.
            position = new Point(position.X, Math.Clamp(position.Y, 0, Math.Max(0, listBox.ActualHeight - 1)));
            var currentIndex = rows.IndexOf(draggingRow);
            if (currentIndex < 0)
            {
                return;
            }
            var newIndex = GetDragOverIndex(position);
            if (newIndex >= 0 && newIndex != currentIndex)
            {
                rows.Move(currentIndex, newIndex);
                // Refreshes container positions before the next hit test reads them.
                listBox.UpdateLayout();
            }
        }

        private void EndDrag(bool commit)
        {
            // Returns at once when no drag is running, so the several end paths can call it
            // freely.
            if (!isDragging)
            {
                return;
            }
            isDragging = false;
            // Unhooked before the capture is released below, so that release does not re-enter
            // EndDrag through ListBox_LostMouseCapture.
            listBox.LostMouseCapture -= ListBox_LostMouseCapture;
            autoScrollTimer.Stop();
            autoScrollTimer.Tick -= AutoScrollTimer_Tick;
            // A new delegate for the same target and method compares equal, so this removes the
            // handler added in BeginDrag.
            dragKeyHandlerWindow?.RemoveHandler(Keyboard.PreviewKeyDownEvent, new KeyEventHandler(Window_PreviewKeyDownWhileDragging));
            dragKeyHandlerWindow = null;
            if (Equals(Mouse.Captured, listBox))
            {
                Mouse.Capture(null);
            }

            var order = orderBeforeDrag;
            orderBeforeDrag = null;
            if (order is null)
            {
                return;
            }
            if (commit)
            {
                // setOrder is called only when the order changed, with the TypeNames in their new
                // order.
                if (!rows.SequenceEqual(order))
                {
                    setOrder([.. rows.Select(x => x.TypeName)]);
                }
            }
            else
            {
                RestoreOrder(order);
            }
        }

        private void AutoScrollTimer_Tick(object? sender, EventArgs e)
        {
            if (!isDragging)
            {
                return;
            }
            // A release that never reached the list still ends the drag as committed.
            if (Mouse.LeftButton is not MouseButtonState.Pressed)
            {
                EndDrag(commit: true);
                draggingRow = null;
                return;
            }
            var position = Mouse.GetPosition(listBox);
            AutoScrollOnDrag(position);
            UpdateDrag(position);
        }

        /// <summary>
        /// Any loss of capture during a drag, such as focus moving to another window, cancels and
        /// restores the order.
        /// </summary>
        private void ListBox_LostMouseCapture(object sender, MouseEventArgs e)
        {
            EndDrag(commit: false);
            draggingRow = null;
        }

        private void ListBox_MouseLeave(object sender, MouseEventArgs e)
        {
            // Drops a stale pressed row once the pointer leaves with the button up, so a later
            // move cannot start a drag with it.
            if (!isDragging && Mouse.LeftButton is not MouseButtonState.Pressed)
            {
                draggingRow = null;
            }
        }

        private void Window_PreviewKeyDownWhileDragging(object sender, KeyEventArgs e)
        {
            if (!isDragging || e.Key is not Key.Escape)
            {
                return;
            }
            EndDrag(commit: false);
            draggingRow = null;
            e.Handled = true;
        }

        /// <summary>
        /// Puts order[i] at index i one step at a time. For rows [C, A, B] and order [A, B, C], A
        /// moves to 0 giving [A, C, B], then B moves to 1 giving [A, B, C].
        /// </summary>
        private void RestoreOrder(List<PluginTypeGroupSettingRow> order)
        {
            for (var i = 0; i < order.Count; i++)
            {
                var currentIndex = rows.IndexOf(order[i]);
                if (currentIndex != i)
                {
                    rows.Move(currentIndex, i);
                }
            }
        }

        private void AutoScrollOnDrag(Point position)
        {
            var scrollViewer = FindScrollViewer(listBox);
            if (scrollViewer is null)
            {
                return;
            }
            // Within 20 px of the top or bottom, each tick shifts the offset by 13.
            if (position.Y < 20)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 13);
            }
            else if (position.Y > listBox.ActualHeight - 20)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 13);
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first ScrollViewer found; it runs
        /// again on every tick.
        /// </summary>
        private static ScrollViewer? FindScrollViewer(DependencyObject parent)
        {
            var count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                if (child is ScrollViewer scrollViewer)
                {
                    return scrollViewer;
                }
                var descendant = FindScrollViewer(child);
                if (descendant is not null)
                {
                    return descendant;
                }
            }
            return null;
        }

        /// <summary>
        /// First hit-tests the realized containers, with a 0.01 tolerance. Items without a
        /// container, such as virtualized ones, or with zero height are skipped. Failing a hit, the
        /// index is extrapolated from the first realized container's top and the average row
        /// height.
        /// </summary>
        private int GetDragOverIndex(Point position)
        {
            int? firstUniformContainerIndex = null;
            double firstUniformContainerTop = 0;
            double uniformItemHeight = 0;
            for (var i = 0; i < rows.Count; i++)
            {
                if (listBox.ItemContainerGenerator.ContainerFromIndex(i) is not FrameworkElement container || container.ActualHeight <= 0)
                {
                    continue;
                }
                var top = container.TranslatePoint(new Point(0, 0), listBox).Y;
                if (top - 0.01 <= position.Y && position.Y < top + container.ActualHeight - 0.01)
                {
                    return i;
                }

                if (firstUniformContainerIndex is null)
                {
                    firstUniformContainerIndex = i;
                    firstUniformContainerTop = top;
                    uniformItemHeight = container.ActualHeight;
                }
                else
                {
                    // The height is the average spacing from the first realized container, so gaps
                    // left by unrealized items are included. With index 10 at top -5 and index 12
                    // at top 55 the height is 30, and Y 200 gives 10 + floor(205 / 30) = 16.
                    uniformItemHeight = (top - firstUniformContainerTop) / (i - firstUniformContainerIndex.Value);
                }
            }
            if (firstUniformContainerIndex is null || uniformItemHeight <= 0)
            {
                // With no usable container the dragged row goes to the end.
                return rows.Count - 1;
            }
            return Math.Clamp(
                firstUniformContainerIndex.Value
                + (int)Math.Floor((position.Y - firstUniformContainerTop) / uniformItemHeight),
                0,
                rows.Count - 1);
        }
    }
}
