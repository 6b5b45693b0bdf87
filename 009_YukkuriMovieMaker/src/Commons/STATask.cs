using System;
using System.Threading;
using System.Threading.Tasks;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// COMを使う処理をSTAスレッドで実行する
    /// </summary>
    internal static class STATask
    {
        public static Task<T> Run<T>(Func<T> func)
        {
            var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            var thread = new Thread(() =>
            {
                try
                {
                    source.SetResult(func());
                }
                catch (Exception ex)
                {
                    source.SetException(ex);
                }
            })
            {
                IsBackground = true,
            };
            if (OperatingSystem.IsWindows())
                thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return source.Task;
        }
    }
}
