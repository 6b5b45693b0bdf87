/*
 * Keeps the grid's Children in step with a Source collection of EditablePropertyAndEditorCachePair
 * items, showing each pair's cached editor control. After the initial fill, collection-change
 * notifications are applied one at a time as inserts, removals or moves, and the grid falls back
 * to a full rebuild when a notification lacks the items or indexes it needs. The private items
 * list mirrors Children index for index, and every change goes through InsertItem and RemoveItem
 * to keep that true. Each shown control gets its pair as DataContext, and the DataContext is
 * cleared when the control leaves the grid.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace YukkuriMovieMaker.Controls
{
    internal sealed class EditorControlsGrid : ResponsiveGrid
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(IEnumerable), typeof(EditorControlsGrid),
                new PropertyMetadata(null, SourceChanged));

        /// <summary>
        /// Parallel to Children: items[i].EditorCache.Control is always Children[i]. RemoveItem
        /// checks this and throws on a mismatch.
        /// </summary>
        private readonly List<PropertiesEditor.EditablePropertyAndEditorCachePair> items = [];
        /// <summary>
        /// Kept so the handler can be removed from the previous collection when Source changes.
        /// </summary>
        private INotifyCollectionChanged? sourceNotifier;

        public IEnumerable? Source
        {
            get => (IEnumerable?)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        private static void SourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EditorControlsGrid)d).SetSource(e.NewValue as IEnumerable);
        }

        private void SetSource(IEnumerable? source)
        {
            // Unsubscribes from the old collection before clearing, so its later changes no longer
            // reach this grid. The weak event manager is used for both subscribe and unsubscribe.
            if (sourceNotifier is not null)
            {
                CollectionChangedEventManager.RemoveHandler(sourceNotifier, Source_CollectionChanged);
            }

            ClearItems();
            if (source is not null)
            {
                foreach (var item in source)
                {
                    // Appending at items.Count keeps the Source order.
                    InsertItem(items.Count, GetPair(item));
                }
            }

            sourceNotifier = source as INotifyCollectionChanged;
            if (sourceNotifier is not null)
            {
                CollectionChangedEventManager.AddHandler(sourceNotifier, Source_CollectionChanged);
            }
        }

        private void Source_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // A Move reports one item list. The count is taken from OldItems, falling back
                    // to NewItems, then 0, and 0 forces a rebuild.
                    AddItems(e.NewItems, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveItems(e.OldItems, e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Move:
                    MoveItems(e.OldItems?.Count ?? e.NewItems?.Count ?? 0, e.OldStartingIndex, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    ReplaceItems(e.OldItems, e.NewItems, e.OldStartingIndex, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    RebuildItems();
                    break;
                default:
                    // All five defined actions are handled above, so this is reached only for
                    // values outside the enumeration.
                    throw new NotSupportedException($"未対応のコレクション変更です: {e.Action}");
            }
        }

        private void AddItems(IList? newItems, int newStartingIndex)
        {
            // Without the new items or a valid start index, the insert position is unknown, so the
            // grid is rebuilt from Source instead.
            if (newItems is null || newStartingIndex < 0)
            {
                RebuildItems();
                return;
            }

            // Inserts consecutively from the start index. For example, two items at index 3 go to
            // positions 3 and 4.
            var index = newStartingIndex;
            foreach (var item in newItems)
            {
                InsertItem(index++, GetPair(item));
            }
        }

        private void RemoveItems(IList? oldItems, int oldStartingIndex)
        {
            if (oldItems is null)
            {
                RebuildItems();
                return;
            }

            // Removing at the same index repeatedly works because later items shift down each
            // time. For example, three items removed from index 2 means RemoveItem(2) three times.
            if (oldStartingIndex >= 0)
            {
                for (var i = 0; i < oldItems.Count; i++)
                {
                    RemoveItem(oldStartingIndex);
                }
                return;
            }

            // Without an index, each removed pair is found by reference in items. A pair that is
            // not shown means the grid and Source disagree, so this throws.
            foreach (var item in oldItems)
            {
                var pair = GetPair(item);
                var index = items.FindIndex(x => ReferenceEquals(x, pair));
                if (index < 0)
                {
                    throw new InvalidOperationException("削除対象のプロパティエディタが見つかりません。");
                }
                RemoveItem(index);
            }
        }

        /// <summary>
        /// Controls keep their DataContext during a move, because the same pairs are put back. For
        /// example, count 2, old 1, new 3 takes items 1 and 2, removes index 1 twice, and inserts
        /// them at 3 and 4 of the shortened list.
        /// </summary>
        private void MoveItems(int count, int oldStartingIndex, int newStartingIndex)
        {
            if (count <= 0 || oldStartingIndex < 0 || newStartingIndex < 0)
            {
                RebuildItems();
                return;
            }

            var moved = items.GetRange(oldStartingIndex, count);
            for (var i = 0; i < count; i++)
            {
                RemoveItem(oldStartingIndex, false);
            }

            for (var i = 0; i < moved.Count; i++)
            {
                InsertItem(newStartingIndex + i, moved[i], false);
            }
        }

        private void ReplaceItems(IList? oldItems, IList? newItems, int oldStartingIndex, int newStartingIndex)
        {
            if (oldItems is null || newItems is null || oldStartingIndex < 0)
            {
                RebuildItems();
                return;
            }

            for (var i = 0; i < oldItems.Count; i++)
            {
                RemoveItem(oldStartingIndex);
            }

            // Falls back to the old position when the notification carries no new index.
            var insertIndex = newStartingIndex >= 0 ? newStartingIndex : oldStartingIndex;
            foreach (var item in newItems)
            {
                InsertItem(insertIndex++, GetPair(item));
            }
        }

        /// <summary>
        /// Reads the current Source property, so a Reset always reflects the collection as it is
        /// now.
        /// </summary>
        private void RebuildItems()
        {
            ClearItems();
            if (Source is null)
            {
                return;
            }
            foreach (var item in Source)
            {
                InsertItem(items.Count, GetPair(item));
            }
        }

        /// <summary>
        /// Requires a control with no logical or visual parent, because a WPF element can have only
        /// one.
        /// </summary>
        private void InsertItem(int index, PropertiesEditor.EditablePropertyAndEditorCachePair pair, bool setDataContext = true)
        {
            var control = pair.EditorCache.Control;
            if (control.Parent is not null || VisualTreeHelper.GetParent(control) is not null)
            {
                throw new InvalidOperationException("プロパティエディタは既に別の親要素に配置されています。");
            }

            if (setDataContext)
            {
                control.DataContext = pair;
            }
            // If inserting into Children or items fails, the control is taken back out and its
            // DataContext cleared before the exception is rethrown, so Children and items stay in
            // step.
            try
            {
                Children.Insert(index, control);
                items.Insert(index, pair);
            }
            catch
            {
                Children.Remove(control);
                if (setDataContext)
                {
                    control.ClearValue(FrameworkElement.DataContextProperty);
                }
                throw;
            }
        }

        private void RemoveItem(int index, bool clearDataContext = true)
        {
            var control = items[index].EditorCache.Control;
            if (!ReferenceEquals(Children[index], control))
            {
                throw new InvalidOperationException("プロパティエディタの表示順がSourceと一致していません。");
            }

            Children.RemoveAt(index);
            items.RemoveAt(index);
            if (clearDataContext)
            {
                control.ClearValue(FrameworkElement.DataContextProperty);
            }
        }

        /// <summary>
        /// Children are emptied before DataContexts are cleared, so no visible editor loses its
        /// binding context while still shown.
        /// </summary>
        private void ClearItems()
        {
            Children.Clear();
            foreach (var item in items)
            {
                item.EditorCache.Control.ClearValue(FrameworkElement.DataContextProperty);
            }
            items.Clear();
        }

        /// <summary>
        /// Null or any other item type in Source is rejected with an exception.
        /// </summary>
        private static PropertiesEditor.EditablePropertyAndEditorCachePair GetPair(object? item) =>
            item as PropertiesEditor.EditablePropertyAndEditorCachePair
            ?? throw new InvalidOperationException("Sourceの項目はEditablePropertyAndEditorCachePairである必要があります。");
    }
}
