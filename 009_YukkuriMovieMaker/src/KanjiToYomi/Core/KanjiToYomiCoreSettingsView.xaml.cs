/*
 * Settings panel code-behind that downloads MeCab dictionaries when asked. Each download button
 * calls OpenDownloadDialog. That method asks for a MeCab base folder if none is set, stops if the
 * target folder already holds char.bin, and otherwise runs DownloadDictionaryAsync under a modal
 * progress window. DownloadDictionaryAsync first fetches a small text resource named after the
 * dictionary, whose body is the archive URL. It then streams the archive into dic.zip inside the
 * target folder, extracts it there, and deletes the zip even on failure. After the window closes,
 * the task's outcome picks a message, log entry or feedback window, and UpdateDownloadButton
 * re-reads the disk to set the buttons.
 */
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.KanjiToYomi.Core
{
    public partial class KanjiToYomiCoreSettingsView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// メッセージ ボックス ビューモデル
        /// </summary>
        public MessageBoxViewModel MessageBoxViewModel { get; } = new MessageBoxViewModel();
        public KanjiToYomiCoreSettingsView()
        {
            InitializeComponent();

            // Buttons reflect what is already on disk at construction, so a dictionary present
            // from an earlier session shows as downloaded.
            UpdateDownloadButton();
        }

        private void UpdateDownloadButton()
        {
            // With no base folder set, both buttons keep the state they were given in XAML.
            if (string.IsNullOrEmpty(KanjiToYomiCoreSettings.Default.MeCabDirectory))
            {
                return;
            }
            // char.bin marks a completed dictionary; this method only ever disables a button and
            // never re-enables one.
            if (File.Exists(Path.Combine(KanjiToYomiCoreSettings.Default.MeCabDirectory, "unidic", "char.bin")))
            {
                UniDicDownloadButton.IsEnabled = false;
                UniDicDownloadButton.Content = YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiDownloadedMessage;
            }

            if (File.Exists(Path.Combine(KanjiToYomiCoreSettings.Default.MeCabDirectory, "ipadic", "char.bin")))
            {
                IPADicDownloadButton.IsEnabled = false;
                IPADicDownloadButton.Content = YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiDownloadedMessage;
            }
        }

        private void IPADicDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            OpenDownloadDialog("ipadic", () => KanjiToYomiCoreSettings.Default.MeCabIPADicDirectory);
        }

        private void UniDicDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            OpenDownloadDialog("unidic", () => KanjiToYomiCoreSettings.Default.MeCabUniDicDirectory);
        }

        /// <summary>
        /// ダウンロードダイアログ起動
        /// </summary>
        private void OpenDownloadDialog(string dicname, Func<string> getDicdir)
        {
            Task task;

            // Only the base folder is asked for here; the per-dictionary folders come from the
            // settings getters. Cancelling the picker stops before anything is written or
            // downloaded.
            if (string.IsNullOrEmpty(KanjiToYomiCoreSettings.Default.MeCabDirectory))
            {
                FolderBrowserDialog dialog = new()
                {
                    Description = YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiFolderDialogDescription,
                };
                if (SafeShowDialogEx.SafeShowDialog(dialog) == DialogResult.Cancel)
                {
                    return;
                }
                KanjiToYomiCoreSettings.Default.MeCabDirectory = dialog.SelectedPath;
            }
            // The target is read after the pick, so it lies in the folder the readers look in.
            var dicdir = getDicdir();
            // An existing char.bin counts as a finished extraction, so the download is refused and
            // the buttons are refreshed in case they were stale.
            if (File.Exists(Path.Combine(dicdir, "char.bin")))
            {
                MessageBoxViewModel.Show(YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiDownloadedWarning);
                UpdateDownloadButton();
                return;
            }

            // The view model is created with cancellation enabled, and its token flows into the
            // download. It is disposed only after the modal window has returned.
            using (ProgressViewModel vm = new(YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiDownloadDialogTitle, true))
            {
                // The download is already running when ShowDialog blocks; the view model is handed
                // the task before the window appears.
                task = DownloadDictionaryAsync(dicname, dicdir, vm.ProgressMessage, vm.CancellationToken);
                vm.Initialize(task);

                Window w = new()
                {
                    DataContext = vm,
                    Owner = Window.GetWindow(this),
                };
                // An empty binding path binds Content to the whole DataContext object, here the
                // progress view model.
                w.SetBinding(ContentProperty, "");
                w.ShowDialog();
            }

            // The task is inspected only after ShowDialog returns. Access and I/O faults are
            // logged and shown as a plain message, and any other fault opens the feedback window.
            // A cancelled task matches none of the branches and shows nothing.
            if (task.IsCompletedSuccessfully)
            {
                MessageBoxViewModel.Show(YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiDownloadCompletedMessage);
            }
            else if (task.IsFaulted && task.Exception.InnerException is UnauthorizedAccessException ex1)
            {
                Log.Default.Write(YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiDownloadFailureMessage, task.Exception);
                MessageBoxViewModel.Show(YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiAccessExceptionMessage + "\r\n" + ex1.Message);
            }
            else if (task.IsFaulted && task.Exception.InnerException is IOException ex2)
            {
                Log.Default.Write(YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiDownloadFailureMessage, task.Exception);
                MessageBoxViewModel.Show(YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiIOExceptionMessage + "\r\n" + ex2.Message);
            }
            else if (task.IsFaulted)
            {
                using FeedbackViewModel vm = new(task.Exception, YukkuriMovieMaker.Resources.Localization.Texts.KanjiToYomiFeedbackWindowTitle);

                GetMainWindowIndex(Window.GetWindow(this));
                ToolWindowLayout defaultLayout = YMMSettings.Default.MainWindowStates[0].ToolWindowLayouts[typeof(FeedbackViewModel)];
                // The feedback window opens at the stored position and size rather than at a
                // default location.
                Window w = new()
                {
                    DataContext = vm,
                    Owner = Window.GetWindow(this),
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    Left = defaultLayout.WindowState.X,
                    Top = defaultLayout.WindowState.Y,
                    Width = defaultLayout.WindowState.Width,
                    Height = defaultLayout.WindowState.Height,
                };
                w.SetBinding(ContentProperty, "");
                _ = w.ShowDialog();
            }

            // Reached on every path except the early returns, so a successful extraction disables
            // the matching button straight away.
            UpdateDownloadButton();
        }

        /// <summary>
        /// Walks up the Owner chain until a window whose DataContext is an IMainViewModel is found
        /// and returns its Index; a chain without one yields 0.
        /// </summary>
        private static int GetMainWindowIndex(Window window)
        {
            if (window.DataContext is IMainViewModel vm)
            {
                return vm.Index;
            }
            if (window.Owner is Window w)
            {
                return GetMainWindowIndex(w);
            }
            return 0;
        }
        /// <summary>
        /// 辞書ダウンロード
        /// </summary>
        private static async Task DownloadDictionaryAsync(string dicname, string dicdir, ProgressMessage progress, CancellationToken token)
        {
            // 一時的なzipファイル
            string? zipfile = null;

            // The try/finally removes dic.zip whether download, extraction or cancellation ends
            // the run, and exceptions still reach the task so OpenDownloadDialog can classify
            // them. File.Exists is false for null, so a failure before zipfile is assigned skips
            // cleanup.
            try
            {
                // 出力ディレクトリがない場合は作る
                if (!Directory.Exists(dicdir))
                {
                    Directory.CreateDirectory(dicdir);
                }

                // ダウンロードURLを取得する
                string url = await GetDownloadURLAsync(dicname, progress);

                // The zip sits inside the extraction target, and FileMode.Create in DownloadAsync
                // overwrites any leftover file of that name.
                zipfile = Path.Combine(dicdir, "dic.zip");
                // zipファイルをダウンロードする
                await DownloadAsync(url, zipfile, progress, token);

                // 展開する
                progress.Report(-1, YukkuriMovieMaker.Resources.Localization.Texts.ExtractingMessage);
                // ExtractToDirectory without the overwrite flag throws IOException if an entry's
                // file already exists, which the caller reports as an I/O message. The token only
                // stops the extraction from being started.
                await Task.Run(() => ZipFile.ExtractToDirectory(zipfile, dicdir), token);
            }
            finally
            {
                // 一時的なzipファイルを消す
                if (File.Exists(zipfile))
                {
                    progress.Report(-1, YukkuriMovieMaker.Resources.Localization.Texts.ClearTemporaryFilesMessage);
                    // Deletion is not given the token, so cleanup still runs after a cancel.
                    await Task.Run(() => File.Delete(zipfile));
                }
            }
        }

        /// <summary>
        /// ダウンロードURL取得
        /// </summary>
        private static async Task<string> GetDownloadURLAsync(string dicname, ProgressMessage progress)
        {
            // A progress value of -1 marks a step without a known fraction.
            progress.Report(-1, YukkuriMovieMaker.Resources.Localization.Texts.GetDownloadUrlMessage);

            // The dictionary name selects the text resource, and its whole body is returned as is,
            // without trimming, as the archive URL.
            string APIURL = $"https://downloads.example/Install/YukkuriMovieMaker_v4/addon/mecab/{dicname}.txt";

            using HttpResponseMessage response = await HttpClientFactory.Client.GetAsync(APIURL, HttpCompletionOption.ResponseHeadersRead);
            // A non-success status throws HttpRequestException, which lands in the caller's
            // generic feedback branch.
            response.EnsureSuccessStatusCode();

            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// ファイルダウンロード
        /// </summary>
        private static async Task DownloadAsync(string url, string filepath, ProgressMessage progress, CancellationToken token)
        {
            using HttpResponseMessage response = await HttpClientFactory.Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token);

            using FileStream fileStream = new(filepath, FileMode.Create, FileAccess.ReadWrite);
            // The file is created before the status is checked, so a failed request still leaves
            // an empty dic.zip for the finally block to delete.
            response.EnsureSuccessStatusCode();
            // ContentLength is null when the server sends no length; progress then shows -1 and
            // "???".
            long? length = response.Content.Headers.ContentLength;

            using var responseStream = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false);
            // The copy is left unawaited so the loop can poll the file position every 33 ms.
            // Example: 5,000,000 of 20,000,000 bytes reports 0.25.
            var task = responseStream.CopyToAsync(fileStream, token);

            while (!task.IsCompleted)
            {
                long position = fileStream.Position;
                progress.Report(length is not null ? (double)position / (double)length : -1, $"{YukkuriMovieMaker.Resources.Localization.Texts.DownloadingMessage} {position} / {length?.ToString() ?? "???"}");
                // Cancelling the token ends the delay with an exception before the copy task is
                // awaited.
                await Task.Delay(33, token).ConfigureAwait(false);
            }

            // Awaiting rethrows any copy failure once the loop has seen completion.
            await task.ConfigureAwait(false);
        }
    }
}
