/*
 * Base for observable objects that turn each recorded property change into an undo/redo command
 * and pass commands from child objects up to their parent. Each Set override captures the old
 * value, lets the base class store the new one, and on a real change moves event subscriptions
 * from the old child to the new one before raising a property-changed command. Children, elements
 * of assigned collections, and observable collections registered through the helpers forward their
 * commands through RaiseUndoRedoPointCreatedEvent, so a command made deep in a tree reaches the
 * root with its original sender. Property attributes can stop recording entirely or stop only
 * child forwarding.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// Undo/Redoのための、プロパティを持つクラス<br/>
    /// プロパティからオブジェクトを取得する際に、親オブジェクトへのパスを<br/>
    /// 保持することで、Undo/Redoを実現する。
    /// </summary>
    public class UndoRedoable : ValidatableBindable, IUndoRedoable
    {
        /// <inheritdoc/>
        public event EventHandler<UndoRedoEventArgs>? UndoRedoCommandCreated;

        /// <summary>
        /// 値が異なるなら値を更新して、更新に成功した場合は
        /// <see cref="PropertyChanged"/>, <see cref="PropertyChanging"/>イベントを発生させる<br/>
        /// さらにUndo/Redoをサポートする機能を持つ
        /// </summary>
        /// <typeparam name="T">プロパティの型</typeparam>
        /// <param name="storage">プロパティのバックフィールドへの参照</param>
        /// <param name="value">設定しようとする値</param>
        /// <param name="name">プロパティ名</param>
        /// <param name="etcChangedPropertyNames">追加で通知するPropertyChangedEventArgsに利用するプロパティ名</param>
        /// <returns>値が更新されたならtrue、それ以外はfalse</returns>
        protected override bool Set<T>(ref T storage, T value, [CallerMemberName] string name = "", params string[] etcChangedPropertyNames)
        {
            // The old value is read before base.Set overwrites the field, because both the command
            // and the unsubscription need it.
            var oldValue = storage;
            var isChanged = base.Set(ref storage, value, name, etcChangedPropertyNames);

            SubscribeChild(name, oldValue, value, isChanged);
            return isChanged;
        }

        /// <summary>
        /// 値が異なるなら値を更新して、更新に成功した場合は
        /// <see cref="PropertyChanged"/>, <see cref="PropertyChanging"/>イベントを発生させる<br/>
        /// さらにUndo/Redoをサポートする機能を持つ
        /// </summary>
        /// <typeparam name="T">プロパティの型</typeparam>
        /// <param name="propertySelector">プロパティのバックフィールドへのアクセスをするための関数</param>
        /// <param name="value">設定しようとする値</param>
        /// <param name="name">プロパティ名</param>
        /// <param name="etcChangedPropertyNames">追加で通知するPropertyChangedEventArgsに利用するプロパティ名</param>
        /// <returns>値が更新されたならtrue、それ以外はfalse</returns>
        protected override bool Set<T>(Expression<Func<T>> propertySelector, T value, [CallerMemberName] string name = "", params string[] etcChangedPropertyNames)
        {
            // Compiling and invoking the expression reads the current value before the base call
            // replaces it; the expression is compiled again on every call.
            var oldValue = propertySelector.Compile()();
            var isChanged = base.Set(propertySelector, value, name, etcChangedPropertyNames);

            SubscribeChild(name, oldValue, value, isChanged);
            return isChanged;
        }

        /// <summary>
        /// Undo/Redoするための、子に対しての登録を行う
        /// </summary>
        /// <typeparam name="T">プロパティの型</typeparam>
        /// <param name="name">プロパティ名</param>
        /// <param name="oldValue">古い値</param>
        /// <param name="newValue">新しい値</param>
        /// <param name="isChanged">値が更新されたかどうか</param>
        private void SubscribeChild<T>(string name, T oldValue, T newValue, bool isChanged)
        {
            // Undo/Redoチェーンに登録する差分をつくる
            if (isChanged && !HasIgnoreUndoRedoNotSubscribeAttribute(name))
            {
                // 子要素の変更を検知
                var isSubscribeChild = (oldValue is IUndoRedoable || newValue is IUndoRedoable) && !HasIgnoreUndoRedoNotSubscribeChildAttribute(name);
                // The reflection checks run only after isChanged is true, so a set that changes
                // nothing does no lookup. When a child object is replaced, the old child is
                // unsubscribed and the new one subscribed, so only the current value forwards
                // commands; a null on either side fails the pattern match and is skipped.
                if (oldValue is IUndoRedoable oldUndoRedoable && isSubscribeChild)
                {
                    UnSubscribeChildUndoRedoable(oldUndoRedoable);
                }
                if (newValue is IUndoRedoable newUndoRedoable && isSubscribeChild)
                {
                    SubscribeChildUndoRedoable(newUndoRedoable);
                }

                // リストの子要素の変更を検知
                if (oldValue is System.Collections.IEnumerable oldEnumerable && oldValue is not IUndoRedoable && !HasIgnoreUndoRedoNotSubscribeChildAttribute(name))
                {
                    foreach (var item in oldEnumerable.OfType<IUndoRedoable>())
                    {
                        UnSubscribeChildUndoRedoable(item);
                    }
                }
                // After both sides are rewired, the property-changed command is raised with this
                // object as sender, whether or not the values had any children.
                if (newValue is System.Collections.IEnumerable newEnumerable && newValue is not IUndoRedoable && !HasIgnoreUndoRedoNotSubscribeChildAttribute(name))
                {
                    foreach (var item in newEnumerable.OfType<IUndoRedoable>())
                    {
                        SubscribeChildUndoRedoable(item);
                    }
                }

                // 通知する
                UndoRedoCommandCreated?.Invoke(this, new UndoRedoEventArgs(
                    new UndoRedoPropertyChangedCommand<UndoRedoable, T>(
                        this,
                        name,
                        oldValue,
                        newValue
                    )
                ));
            }
        }

        /// <summary>
        /// Undo/Redoのための子への登録を行わないかどうかを判定する
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        /// <returns>子への登録を行わないならtrue</returns>
        private bool HasIgnoreUndoRedoNotSubscribeChildAttribute(string propertyName)
        {
            // The lookup uses the name passed to Set, so a name that is not a public property of
            // the runtime type throws ArgumentException instead of returning false.
            var propertyInfo = GetType().GetProperty(propertyName);

            if (propertyInfo is null)
            {
                throw new ArgumentException(
                    string.Format(
                        Resources.Localization.Texts.PropertyNotFoundExceptionMessage,
                        GetType().FullName,
                        propertyName
                    )
                );
            }

            return Attribute.GetCustomAttribute(propertyInfo, typeof(UndoRedoNotSubscribeChildAttribute)) is UndoRedoNotSubscribeChildAttribute;
        }

        /// <summary>
        /// Undo/Redoのための登録を行わないかどうかを判定する
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        /// <returns>登録を行わないならtrue</returns>
        private bool HasIgnoreUndoRedoNotSubscribeAttribute(string propertyName)
        {
            // This check runs first in SubscribeChild, so a property marked IgnoreUndoRedo changes
            // no subscriptions, records no command and is never checked for the child attribute.
            var propertyInfo = GetType().GetProperty(propertyName);

            if (propertyInfo is null)
            {
                throw new ArgumentException(
                    string.Format(
                        Resources.Localization.Texts.PropertyNotFoundExceptionMessage,
                        GetType().FullName,
                        propertyName
                    )
                );
            }

            return Attribute.GetCustomAttribute(propertyInfo, typeof(IgnoreUndoRedoAttribute)) is IgnoreUndoRedoAttribute;
        }

        /// <summary>
        /// 子要素が<see cref="IUndoRedoable"/>なら、イベントを登録する
        /// </summary>
        /// <param name="childUndoRedoable">登録する<see cref="IUndoRedoable"/></param>
        protected void SubscribeChildUndoRedoable(IUndoRedoable? childUndoRedoable)
        {
            if (childUndoRedoable is null)
            {
                return;
            }

            // Each call adds the handler once more and each removal takes one away, so subscribing
            // the same child twice forwards its commands twice until it is unsubscribed twice.
            childUndoRedoable.UndoRedoCommandCreated += RaiseUndoRedoPointCreatedEvent;
        }

        /// <summary>
        /// 子要素が<see cref="IUndoRedoable"/>なら、イベントを解除する
        /// </summary>
        /// <param name="childUndoRedoable">解除する<see cref="IUndoRedoable"/></param>
        protected void UnSubscribeChildUndoRedoable(IUndoRedoable? childUndoRedoable)
        {
            if (childUndoRedoable is null)
            {
                return;
            }

            childUndoRedoable.UndoRedoCommandCreated -= RaiseUndoRedoPointCreatedEvent;
        }

        /// <summary>
        /// 子要素がUndoRedoableならイベントを登録する関数
        /// </summary>
        /// <param name="items">登録する子要素</param>
        protected void SubscribeChildUndoRedoable(IEnumerable<IUndoRedoable?> items)
        {
            // Null elements are skipped; the same counting rule for repeated subscriptions holds
            // for each element.
            foreach (var item in items.Where(x => x is not null))
            {
                item!.UndoRedoCommandCreated += RaiseUndoRedoPointCreatedEvent;
            }
        }

        /// <summary>
        /// 子要素がUndoRedoableならイベントを解除する関数
        /// </summary>
        /// <param name="items">解除する子要素</param>
        protected void UnSubscribeChildUndoRedoable(IEnumerable<IUndoRedoable?> items)
        {
            foreach (var item in items.Where(x => x is not null))
            {
                item!.UndoRedoCommandCreated -= RaiseUndoRedoPointCreatedEvent;
            }
        }

        /// <summary>
        /// Undo/Redoイベントを送信するためのメソッド（子要素から呼ばれる、親に送信する）
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベントの引数</param>
        protected void RaiseUndoRedoPointCreatedEvent(object? sender, UndoRedoEventArgs e)
        {
            // The sender is passed on unchanged, so the top-level handler sees the object that
            // actually changed, not this intermediate parent.
            UndoRedoCommandCreated?.Invoke(sender, e);
        }

        /// <summary>
        /// コレクションの登録を行うメソッド
        /// </summary>
        /// <typeparam name="T">コレクションの型</typeparam>
        /// <param name="collection">登録するコレクション</param>
        protected void SubscribeObservableCollectionChangedAndChild<T>(ObservableCollection<T> collection)
        {
            // ObservableCollectionの登録
            collection.CollectionChanged += ObservableCollectionChanged<T>;

            // コレクション内の登録
            foreach (var item in collection.OfType<IUndoRedoable>())
            {
                // Besides watching adds and removes, every undoable element already in the
                // collection is subscribed. The handler is the generic method bound to T, so
                // unsubscribing must use the same T to remove it.
                SubscribeChildUndoRedoable(item);
            }
        }

        /// <summary>
        /// コレクションの登録を解除するメソッド
        /// </summary>
        /// <typeparam name="T">コレクションの型</typeparam>
        /// <param name="collection">登録を解除するコレクション</param>
        protected void UnSubscribeObservableCollectionChangedAndChild<T>(ObservableCollection<T> collection)
        {
            // ObservableCollectionの登録解除
            collection.CollectionChanged -= ObservableCollectionChanged<T>;

            // コレクション内の登録解除
            foreach (var item in collection.OfType<IUndoRedoable>())
            {
                UnSubscribeChildUndoRedoable(item);
            }
        }

        private void ObservableCollectionChanged<T>(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // A null sender gives no collection to record, so the event is ignored.
            if (sender is null)
            {
                return;
            }

            // The cast relies on this handler being attached only by
            // SubscribeObservableCollectionChangedAndChild for an ObservableCollection<T>.
            var collection = (ObservableCollection<T>)sender;

            // Undo/Redoチェーンに登録する差分をつくる
            UndoRedoCommandCreated?.Invoke(sender, new(
                new UndoRedoAddRemoveListItemsCommand<T>(
                    collection,
                    e
                )
            ));

            // 削除された要素についているUndoRedoChainの登録解除
            if (e.OldItems is not null)
            {
                // The command is raised first, with the collection as sender; then removed
                // undoable elements stop forwarding and added ones start. A Replace or Move event
                // passes through both loops.
                foreach (var item in e.OldItems.OfType<IUndoRedoable>())
                {
                    UnSubscribeChildUndoRedoable(item);
                }
            }

            // 新規追加された要素もUndoRedoChainの登録
            if (e.NewItems is not null)
            {
                foreach (var item in e.NewItems.OfType<IUndoRedoable>())
                {
                    SubscribeChildUndoRedoable(item);
                }
            }
        }

        /// <summary>
        /// UndoRedoイベントを送信するメソッド
        /// </summary>
        /// <param name="args">イベント引数</param>
        protected void InvokeUndoRedoCommandCreatedEvent(UndoRedoEventArgs args)
        {
            // Lets a derived class raise a command it built itself, such as a delegate command,
            // with this object as sender.
            UndoRedoCommandCreated?.Invoke(this, args);
        }
    }
}
