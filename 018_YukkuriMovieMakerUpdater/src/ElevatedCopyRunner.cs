/*
 * Copies downloaded update files into the install folder through an elevated copy of this same
 * executable, then may relaunch YukkuriMovieMaker.exe. RunAsync hands the work to RunCopyProcess,
 * which quotes the three arguments, adds --copy-only and blocks until the child exits. If
 * elevation is declined, the copy runs in this process instead, after polling by full path for the
 * old instance to close. A nonzero exit from the child stops everything, including the relaunch.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace YukkuriMovieMaker.Updater
{
    /// <summary>
    /// Updaterを管理者権限のsubprocessとして--copy-only付きで実行してファイルコピーを行い、
    /// 必要ならYMM4の再起動を行う。
    /// </summary>
    static class ElevatedCopyRunner
    {
        /// <summary>
        /// Any other Process.Start failure is not caught here and ends up in RunAsync's message
        /// box.
        /// </summary>
        const int ERROR_CANCELLED = 1223; // ユーザーが管理者権限の昇格ダイアログをキャンセル

        /// <summary>
        /// Exit code null means the elevation prompt was cancelled; then the copy step runs here
        /// instead, waiting for the old instance before copying and deleting the download folder.
        /// </summary>
        public static async Task RunAsync(string copyTo, string copyFrom, string rebootArgs, bool restart)
        {
            try
            {
                var ymm4Path = Path.Combine(copyTo, "YukkuriMovieMaker.exe");

                // Runs on a pool thread because RunCopyProcess blocks until the child finishes.
                var exitCode = await Task.Run(() => RunCopyProcess(copyTo, copyFrom, rebootArgs));

                if (exitCode == null)
                {
                    if (restart)
                    {
                        // The wait ends after at most 60 seconds, and copying then proceeds even
                        // if the instance is still running.
                        await Task.Run(() => WaitForExit(ymm4Path));
                    }
                    await Task.Run(() => MainViewModel.CopyFiles(copyTo, copyFrom));
                    // Deletion errors are swallowed, so a leftover download folder never blocks
                    // the relaunch.
                    TryDeleteDirectory(copyFrom);
                }
                else if (exitCode != 0)
                {
                    return;
                }

                // Reached after a zero exit code or the in-process fallback; nothing is launched
                // if the executable is absent.
                if (restart && File.Exists(ymm4Path))
                {
                    MainViewModel.LaunchYMM4(ymm4Path, rebootArgs);
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message + "\r\n---\r\n" + e.StackTrace);
            }
        }

        /// <returns>subprocessの終了コード。昇格がキャンセルされた場合はnull。</returns>
        static int? RunCopyProcess(string copyTo, string copyFrom, string rebootArgs)
        {
            var psi = new ProcessStartInfo
            {
                FileName = Environment.ProcessPath!,
                Arguments = $"{QuoteArgument(copyTo)} {QuoteArgument(copyFrom)} {QuoteArgument(rebootArgs)} --copy-only",
                UseShellExecute = true, //管理者権限のUACダイアログを表示するためshell実行
                Verb = "runas",
            };

            try
            {
                using var process = Process.Start(psi);
                process!.WaitForExit();
                return process.ExitCode;
            }
            catch (Win32Exception e) when (e.NativeErrorCode == ERROR_CANCELLED)
            {
                return null;
            }
        }

        /// <summary>
        /// Quotes one argument for Windows command-line parsing: backslashes double only before a
        /// quote or the closing quote, and embedded quotes are escaped; null gives "". For example
        /// C:\a b\ becomes "C:\a b\\".
        /// </summary>
        static string QuoteArgument(string value)
        {
            if (value is null) return "\"\"";
            var sb = new StringBuilder("\"");
            var backslashes = 0;
            foreach (var c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // n pending backslashes stay as-is before an ordinary character but become 2n+1
                // before a quote, so a\"b gives a\\\"b.
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so they do not escape the closing quote.
            sb.Append('\\', backslashes * 2).Append('"');
            return sb.ToString();
        }

        static void TryDeleteDirectory(string path)
        {
            try
            {
                Directory.Delete(path, recursive: true);
            }
            catch { }
        }

        /// <summary>YMM4プロセスの終了を待つ（最大60秒）</summary>
        static void WaitForExit(string ymm4Path)
        {
            var timeout = DateTime.Now.AddSeconds(60);
            while (DateTime.Now < timeout && IsRunning(ymm4Path))
            {
                Thread.Sleep(200);
            }
        }

        static bool IsRunning(string ymm4Path)
        {
            var processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(ymm4Path));
            try
            {
                return processes.Any(process => IsProcessOf(process, ymm4Path));
            }
            finally
            {
                // Every returned Process is disposed, including those Any skipped after an early
                // match.
                foreach (var process in processes)
                {
                    process.Dispose();
                }
            }
        }

        static bool IsProcessOf(Process process, string exePath)
        {
            try
            {
                // Compares full executable paths case-insensitively, so same-named programs in
                // other folders are ignored; any exception counts as no match.
                return ProcessEx.TryGetExecutablePath(process, out var processPath)
                    && string.Equals(processPath, exePath, System.StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
    }
}
