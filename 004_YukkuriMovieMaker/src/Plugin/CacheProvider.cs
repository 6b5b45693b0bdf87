/*
 * Holds disposable resources under string keys until a caller takes one back out or the store is
 * cleared. Collect appends an entry. TryGetValue removes and returns the first entry with a
 * matching key and the requested type. Clear disposes whatever remains.
 */
using System.Diagnostics.CodeAnalysis;

namespace YukkuriMovieMaker.Plugin
{
    /// <summary>
    /// 破棄可能なリソースのキャッシュ。
    /// </summary>
    public class CacheProvider : IDisposable
    {
        /// <summary>
        /// This lock is static, so one lock serializes list access across every CacheProvider
        /// instance, not only within a single one.
        /// </summary>
        private static readonly Lock locker = new();
        private readonly List<CacheItem<IDisposable>> cache = [];

        /// <summary>
        /// キャッシュ。
        /// </summary>
        public void Collect(string key, IDisposable source)
        {
            using var scope = locker.EnterScope();
            // Duplicate keys are allowed, and each call adds its own entry.
            cache.Add(new(key, source));
        }

        /// <summary>
        /// キャッシュから取り出す。取り出した項目はキャッシュから削除される。
        /// </summary>
        public bool TryGetValue<T>(string filePath, [NotNullWhen(true)] out T? source) where T : class, IDisposable
        {
            using var scope = locker.EnterScope();
            // The type is checked before the key. An entry with a matching key but another type is
            // skipped and stays cached.
            var ci = cache.Where(x => x.Value is T).FirstOrDefault(x => x.Key == filePath);
            if (ci is null)
            {
                source = null;
                return false;
            }

            cache.Remove(ci);
            source = (T)ci.Value;

            return true;
        }

        /// <summary>
        /// キャッシュを開放する。
        /// </summary>
        public void Clear()
        {
            using var scope = locker.EnterScope();
            // The loop repeats until the list is empty, so entries added while items are being
            // disposed are disposed too. The array snapshot lets entries be removed without
            // changing the list being iterated.
            while (cache.Count != 0)
            {
                var cacheItems = cache.ToArray();
                foreach (var item in cacheItems)
                {
                    item.Value.Dispose();
                }
                foreach (var item in cacheItems)
                {
                    cache.Remove(item);
                }
            }
        }

        #region IDisposable Support

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Clear();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region cache struct

        private class CacheItem<T>(string key, T value)
        {
            public string Key { get; } = key;
            public T Value { get; } = value;
        }
        #endregion
    }
}
