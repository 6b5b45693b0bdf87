/*
 * Counts outstanding locks under one lock object, with a second count for the blocking ones. Each
 * time a lock is taken or released it raises a change notice for IsLocked and, when the lock is
 * blocking, also for IsBlocking. Each Releaser remembers whether its lock was blocking, so
 * releasing it lowers the same counters that taking it raised.
 */
namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// 非同期処理の実行中であることを表す状態<br/>
    /// <see cref="Lock(bool)"/>で得たオブジェクトを破棄するまで、実行中として扱う
    /// </summary>
    public class AsyncAwaitStatus : Commons.Bindable
    {
        readonly System.Threading.Lock locker = new();
        int lockCount;
        int blockingLockCount;

        /// <summary>
        /// 1つ以上のロックが保持されているか
        /// </summary>
        public bool IsLocked { get { lock (locker) return lockCount > 0; } }

        /// <summary>
        /// <c>isBlocking</c>がtrueのロックが1つ以上保持されているか
        /// </summary>
        public bool IsBlocking { get { lock (locker) return blockingLockCount > 0; } }

        /// <summary>
        /// ロックを取得する。戻り値を破棄するとロックが解除される
        /// </summary>
        /// <param name="isBlocking"><see cref="IsBlocking"/>に数えるかどうか</param>
        public IDisposable Lock(bool isBlocking = true)
        {
            Update(1, isBlocking);
            return new Releaser(this, isBlocking);
        }

        /// <summary>
        /// Notices are raised after leaving the lock, so handlers that read IsLocked do not run
        /// while it is held; they fire on every count change, even from 1 to 2.
        /// </summary>
        void Update(int delta, bool isBlocking)
        {
            lock (locker)
            {
                lockCount += delta;
                if (isBlocking)
                    blockingLockCount += delta;
            }
            OnPropertyChanged(nameof(IsLocked));
            if (isBlocking)
                OnPropertyChanged(nameof(IsBlocking));
        }

        sealed class Releaser(AsyncAwaitStatus owner, bool isBlocking) : IDisposable
        {
            int isDisposed;

            public void Dispose()
            {
                // A second Dispose does not release the lock twice.
                if (Interlocked.Exchange(ref isDisposed, 1) == 0)
                    owner.Update(-1, isBlocking);
            }
        }
    }
}
