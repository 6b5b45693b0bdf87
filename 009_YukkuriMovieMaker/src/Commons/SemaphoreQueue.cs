/*
 * Wraps a SemaphoreSlim so that waiters are let through in the order they called WaitAsync. Each
 * call queues its own completion source and starts a semaphore wait. Each acquired slot completes
 * whichever source is at the head of the queue, not necessarily the caller's. A completed wait
 * holds one slot until Release is called, or until the releaser returned by WaitDisposableAsync is
 * disposed.
 */
using System.Collections.Concurrent;

namespace YukkuriMovieMaker.Commons
{
    internal class SemaphoreQueue
    {
        private readonly SemaphoreSlim semaphore;
        private readonly ConcurrentQueue<TaskCompletionSource<bool>> queue;

        public SemaphoreQueue(int initialCount)
        {
            semaphore = new SemaphoreSlim(initialCount);
            queue = new ConcurrentQueue<TaskCompletionSource<bool>>();
        }

        public int QueuedCount => queue.Count;
        public Task WaitAsync()
        {
            var tcs = new TaskCompletionSource<bool>();
            queue.Enqueue(tcs);

            // The head is dequeued, so completion follows enqueue order. If the queue is empty, no
            // task is completed.
            semaphore.WaitAsync().ContinueWith(t =>
            {
                if (queue.TryDequeue(out var tcs))
                {
                    tcs.SetResult(true);
                }
            });

            return tcs.Task;
        }
        public async Task<IDisposable> WaitDisposableAsync()
        {
            await WaitAsync();
            // Disposing this releaser gives back the slot taken by the wait above, so the caller
            // must not also call Release.
            return new SemaphoreReleaser(semaphore);
        }

        public void Release()
        {
            semaphore.Release();
        }

        public class SemaphoreReleaser : IDisposable
        {
            private SemaphoreSlim semaphore;
            private bool disposedValue;

            public SemaphoreReleaser(SemaphoreSlim semaphore)
            {
                this.semaphore = semaphore;
            }

            protected virtual void Dispose(bool disposing)
            {
                // The flag limits the release to one, so disposing twice does not free an extra
                // slot.
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        semaphore.Release();
                    }
                    disposedValue = true;
                }
            }

            public void Dispose()
            {
                // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
