using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace YukkuriMovieMaker.Updater
{
    /// <summary>
    /// Copies the downloaded files over the app (through the elevated child) and starts the
    /// editor again.
    /// </summary>
    class MainViewModel : INotifyPropertyChanged
    {
        private readonly string copyTo;
        private readonly string copyFrom;
        private readonly string rebootArgs;
        private readonly bool restart;
        private string message = "Updating YukkuriMovieMaker...";

        public event PropertyChangedEventHandler? PropertyChanged;

        public string Message
        {
            get => message;
            set
            {
                message = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Message)));
            }
        }

        public MainViewModel(string copyTo, string copyFrom, string rebootArgs, bool restart)
        {
            this.copyTo = copyTo;
            this.copyFrom = copyFrom;
            this.rebootArgs = rebootArgs;
            this.restart = restart;
        }

        public Task RunAsync() => ElevatedCopyRunner.RunAsync(copyTo, copyFrom, rebootArgs, restart);

        public static void LaunchYMM4(string ymm4Path, string rebootArgs)
        {
            Process.Start(new ProcessStartInfo(ymm4Path, rebootArgs)
            {
                UseShellExecute = true,
                WorkingDirectory = Path.GetDirectoryName(ymm4Path)!,
            });
        }

        /// <summary>
        /// Copies every file of copyFrom to the same place under copyTo, then deletes copyFrom.
        /// A file still held after 30 tries about a second apart (the editor still closing) ends
        /// the update with the names of the processes holding it.
        /// </summary>
        public static void CopyFiles(string copyTo, string copyFrom)
        {
            foreach (var file in Directory.GetFiles(copyFrom, "*", SearchOption.AllDirectories))
            {
                var destination = Path.Combine(copyTo, Path.GetRelativePath(copyFrom, file));
                Directory.CreateDirectory(Path.GetDirectoryName(destination)!);
                for (int retry = 0; ; retry++)
                {
                    try
                    {
                        File.Copy(file, destination, true);
                        break;
                    }
                    catch (IOException e)
                    {
                        if (retry < 30)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        var processes = RestartManager.GetLockingProcesses([destination]);
                        throw new UpdateAbortedException(
                            $"Could not replace {destination}.\r\n{string.Join("\r\n", processes)}", e);
                    }
                }
            }

            try
            {
                Directory.Delete(copyFrom, true);
            }
            catch
            {
            }
        }
    }
}
