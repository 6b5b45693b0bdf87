/*
 * Records one add/remove change to a list as two immutable snapshots of items, each with its own
 * starting index, and replays the change in either direction. Redo removes the removed items and
 * inserts the added ones; Undo removes the added items and reinserts the removed ones. The command
 * can be built from explicit values or straight from a collection-changed event, and it never
 * merges with other commands.
 */
using System.Collections;
using System.Collections.Immutable;
using System.Collections.Specialized;

namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// 要素を追加、削除するコマンド
    /// </summary>
    /// <typeparam name="T">リストの型</typeparam>
    public class UndoRedoAddRemoveListItemsCommand<T> : IUndoRedoCommand
    {
        private readonly IList<T> list;
        private readonly int addedItemsStartingIndex;
        private readonly int removedItemsStartingIndex;
        private readonly IReadOnlyList<T> addedItems;
        private readonly IReadOnlyList<T> removedItems;

        public bool IsAction => false;

        public bool IsEmpty => !addedItems.Any() && !removedItems.Any();

        /// <summary>
        /// 要素を追加、削除するコマンド
        /// </summary>
        /// <param name="list">操作対象のリスト</param>
        /// <param name="addedItemsStartingIndex">追加した要素の開始位置のインデックス</param>
        /// <param name="addedItems">追加した要素リスト</param>
        /// <param name="removedItemsStartingIndex">削除した要素の開始位置のインデックス</param>
        /// <param name="removedItems">削除した要素リスト</param>
        public UndoRedoAddRemoveListItemsCommand(IList<T> list, int addedItemsStartingIndex, IEnumerable<T> addedItems, int removedItemsStartingIndex, IEnumerable<T> removedItems)
        {
            this.list = list;
            // Copying with ToImmutableList keeps the command fixed even if the caller's sequence
            // changes later.
            this.addedItems = addedItems.ToImmutableList();
            this.removedItems = removedItems.ToImmutableList();
            this.addedItemsStartingIndex = addedItemsStartingIndex;
            this.removedItemsStartingIndex = removedItemsStartingIndex;
        }

        /// <summary>
        /// 要素を追加、削除するコマンド
        /// </summary>
        /// <param name="list">操作対象のリスト</param>
        /// <param name="args">コレクションの変更内容</param>
        public UndoRedoAddRemoveListItemsCommand(IList<T> list, NotifyCollectionChangedEventArgs args)
        {
            this.list = list;
            this.addedItemsStartingIndex = args.NewStartingIndex;
            this.removedItemsStartingIndex = args.OldStartingIndex;
            // A missing item list, as in a Reset event, becomes an empty snapshot, so an event
            // with neither list makes IsEmpty true.
            this.addedItems = (args.NewItems?.OfType<T>() ?? []).ToImmutableList();
            this.removedItems = (args.OldItems?.OfType<T>() ?? []).ToImmutableList();
        }

        public bool CanConnect(IUndoRedoCommandBase command)
        {
            return false;
        }

        public IUndoRedoCommandBase Connect(IUndoRedoCommandBase command)
        {
            throw new NotSupportedException();
        }

        public void Redo()
        {
            // Removeを先にしないと、追加がうまくいかない場合がある

            // 削除する要素の削除を行う
            foreach (var item in removedItems)
            {
                // Items are matched by equality, not by position, so with duplicate values the
                // first equal element in the list is the one removed.
                list.Remove(item);
            }

            // 追加する要素に対し、inseartを行う
            foreach (var item in addedItems.Reverse())
            {
                // Inserting the items last-first at one index keeps their original order: added
                // [A, B] at 2 inserts B at 2, then A at 2, leaving A at 2 and B at 3. Clamping to
                // Count appends when the list is now shorter than the index.
                list.Insert(Math.Min(addedItemsStartingIndex, list.Count), item);
            }
        }

        public void Undo()
        {
            // 追加し要素を削除する
            foreach (var item in addedItems)
            {
                list.Remove(item);
            }

            // 削除した要素に対し、inseartを行う
            foreach (var item in removedItems.Reverse())
            {
                list.Insert(Math.Min(removedItemsStartingIndex, list.Count), item);
            }
        }
    }
}
