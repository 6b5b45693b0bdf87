namespace YukkuriMovieMaker.Commons;

public static class TaskRetryEx
{
    /// <summary>
    /// Runs the task, and again up to retryCount times while shouldRetry accepts the exception,
    /// waiting delay (doubled after each try) in between; onRetry is told the exception, the try
    /// number and the wait. The last failure is thrown with message in front of its own.
    /// </summary>
    public static async Task<T> RetryOnExceptionAsync<T>(
        this Func<Task<T>> taskFactory,
        int retryCount,
        TimeSpan delay,
        Func<Exception, bool> shouldRetry,
        Action<Exception, int, TimeSpan> onRetry,
        string message,
        CancellationToken cancellationToken)
    {
        for (var retry = 1; ; retry++)
        {
            try
            {
                return await taskFactory().ConfigureAwait(false);
            }
            catch (Exception e) when (e is not OperationCanceledException && shouldRetry(e) && retry <= retryCount)
            {
                onRetry(e, retry, delay);
                await Task.Delay(delay, cancellationToken).ConfigureAwait(false);
                delay *= 2;
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                throw new InvalidOperationException($"{message}\r\n{e.Message}", e);
            }
        }
    }
}
