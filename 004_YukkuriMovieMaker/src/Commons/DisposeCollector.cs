using System.Collections;
using System.Collections.Generic;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// 破棄するオブジェクトを集めておき、まとめて破棄する<br/>
    /// 破棄は集めた順の逆順で行う
    /// </summary>
    public class DisposeCollector : ICollection<IDisposable>, IDisposable
    {
        readonly List<IDisposable> disposables = [];

        /// <summary>
        /// 集めているオブジェクトの数
        /// </summary>
        public int Count
        {
            get
            {
                lock (disposables)
                    return disposables.Count;
            }
        }

        bool ICollection<IDisposable>.IsReadOnly => false;

        /// <summary>
        /// 破棄するオブジェクトを追加する。nullは無視する
        /// </summary>
        /// <typeparam name="T">オブジェクトの型</typeparam>
        /// <param name="toDispose">破棄するオブジェクト</param>
        /// <returns><paramref name="toDispose"/></returns>
        public T Collect<T>(T toDispose) where T : IDisposable?
        {
            if (toDispose is not null)
            {
                lock (disposables)
                    disposables.Add(toDispose);
            }
            return toDispose;
        }

        /// <summary>
        /// 破棄するオブジェクトを追加する。nullは無視する
        /// </summary>
        /// <param name="item">破棄するオブジェクト</param>
        public void Add(IDisposable item) => Collect(item);

        /// <summary>
        /// 破棄時に実行する処理を、<paramref name="key"/>に結び付けて追加する
        /// </summary>
        /// <param name="key">処理を取り出すためのキー（<see cref="RemoveAndDisposeAction(object?)"/>で使用）</param>
        /// <param name="action">破棄時に実行する処理</param>
        public void CollectAction(object key, Action action) => Collect(new KeyedAction(key, action));

        /// <summary>
        /// <paramref name="key"/>に結び付けた処理をすべて取り除いて実行する
        /// </summary>
        /// <param name="key"><see cref="CollectAction(object, Action)"/>で指定したキー。nullなら何もしない</param>
        public void RemoveAndDisposeAction(object? key)
        {
            if (key is null)
                return;

            List<KeyedAction> actions;
            lock (disposables)
            {
                actions = [];
                for (var i = disposables.Count - 1; i >= 0; i--)
                {
                    if (disposables[i] is KeyedAction action && ReferenceEquals(action.Key, key))
                    {
                        actions.Add(action);
                        disposables.RemoveAt(i);
                    }
                }
            }
            foreach (var action in actions)
                action.Dispose();
        }

        /// <summary>
        /// オブジェクトを破棄せずに取り除く
        /// </summary>
        /// <param name="toRemove">取り除くオブジェクト</param>
        /// <returns>取り除いたならtrue</returns>
        public bool Remove<T>(T toRemove) where T : IDisposable?
        {
            if (toRemove is null)
                return false;

            lock (disposables)
                return disposables.Remove(toRemove);
        }

        bool ICollection<IDisposable>.Remove(IDisposable item) => Remove(item);

        /// <summary>
        /// オブジェクトを取り除いて破棄し、参照にdefaultを設定する
        /// </summary>
        /// <param name="objectToDispose">破棄するオブジェクトへの参照</param>
        public void RemoveAndDispose<T>(ref T objectToDispose) where T : IDisposable?
        {
            if (objectToDispose is null)
                return;

            Remove(objectToDispose);
            objectToDispose.Dispose();
            objectToDispose = default!;
        }

        /// <summary>
        /// 集めたオブジェクトを逆順に破棄して、空にする
        /// </summary>
        public void DisposeAndClear()
        {
            IDisposable[] items;
            lock (disposables)
            {
                items = [.. disposables];
                disposables.Clear();
            }
            for (var i = items.Length - 1; i >= 0; i--)
                items[i].Dispose();
        }

        /// <inheritdoc/>
        public void Dispose() => DisposeAndClear();

        /// <summary>
        /// オブジェクトを破棄せずにすべて取り除く
        /// </summary>
        public void Clear()
        {
            lock (disposables)
                disposables.Clear();
        }

        /// <inheritdoc/>
        public bool Contains(IDisposable item)
        {
            lock (disposables)
                return disposables.Contains(item);
        }

        /// <inheritdoc/>
        public void CopyTo(IDisposable[] array, int arrayIndex)
        {
            lock (disposables)
                disposables.CopyTo(array, arrayIndex);
        }

        /// <inheritdoc/>
        public IEnumerator<IDisposable> GetEnumerator()
        {
            lock (disposables)
                return ((IEnumerable<IDisposable>)disposables.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        sealed class KeyedAction(object key, Action action) : IDisposable
        {
            public object Key { get; } = key;

            public void Dispose() => action();
        }
    }
}
