/*
 * Lets code await a WaitHandle by completing a task from a thread-pool wait callback.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Commons
{
    public static class WaitHandleEx
    {
        public static Task WaitOneAsync(this WaitHandle waitHandle)
        {
            ArgumentNullException.ThrowIfNull(waitHandle);

            var tcs = new TaskCompletionSource<bool>();
            // Timeout -1 waits forever and executeOnlyOnce is true, so the task completes only
            // when the handle is signaled.
            var rwh = ThreadPool.RegisterWaitForSingleObject(waitHandle,
                (state, timedOut) => tcs.TrySetResult(true), null, -1, true);
            var t = tcs.Task;
            // The registration is unregistered once the task completes.
            t.ContinueWith((antecedent) => rwh.Unregister(null));
            return t;
        }
    }
}
