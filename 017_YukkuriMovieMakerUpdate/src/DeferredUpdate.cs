/*
 * Splits an update into a background download and a later, separate launch of the updater.
 * StartDownload may run only once; the download's exception is stored instead of faulting the
 * task. TryLaunchUpdater needs the download to be finished, reports a stored or launch error by
 * returning false, and succeeds at most once.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Update
{
    public sealed class DeferredUpdate
    {
        private readonly Func<ProgressMessage, Task> downloadAsync;
        private readonly Action launchUpdater;
        private Task? downloadTask;
        private Exception? downloadError;
        private bool isUpdaterLaunched;

        public DeferredUpdate(Updater updater, string temporaryDir) : this(
            progress => updater.DownloadAsync(temporaryDir, progress),
            () => { updater.LaunchUpdater(temporaryDir, string.Empty, false); })
        {
        }

        public ProgressMessage Progress { get; } = new ProgressMessage();

        /// <summary>
        /// Throws until StartDownload has been called.
        /// </summary>
        public Task DownloadTask => downloadTask ?? throw new InvalidOperationException("ダウンロードが開始されていません。");

        public bool IsDownloadCompleted => downloadTask?.IsCompleted ?? false;

        internal DeferredUpdate(
            Func<ProgressMessage, Task> downloadAsync,
            Action launchUpdater)
        {
            this.downloadAsync = downloadAsync;
            this.launchUpdater = launchUpdater;
        }

        public void StartDownload()
        {
            if (downloadTask is not null)
            {
                throw new InvalidOperationException("ダウンロードは既に開始されています。");
            }

            downloadTask = RunDownloadAsync();
        }

        /// <summary>
        /// Because every exception is caught here, DownloadTask always completes without faulting,
        /// so awaiting it never throws; the failure shows up only through TryLaunchUpdater.
        /// </summary>
        private async Task RunDownloadAsync()
        {
            try
            {
                await downloadAsync(Progress).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                downloadError = ex;
            }
        }

        /// <summary>
        /// Checks run in order: unfinished download throws, an earlier successful launch throws, a
        /// download error returns false without launching, and a launch exception returns false.
        /// </summary>
        public bool TryLaunchUpdater(out Exception? error)
        {
            if (downloadTask is null || !downloadTask.IsCompleted)
            {
                throw new InvalidOperationException("ダウンロードが完了していません。");
            }

            if (isUpdaterLaunched)
            {
                throw new InvalidOperationException("Updaterは既に起動されています。");
            }

            error = downloadError;
            if (error is not null)
            {
                return false;
            }

            try
            {
                launchUpdater();
            }
            catch (Exception ex)
            {
                error = ex;
                return false;
            }

            // Set only after a successful launch, so a launch that threw may be retried.
            isUpdaterLaunched = true;
            return true;
        }
    }
}
