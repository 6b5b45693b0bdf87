/*
 * Manages one downloadable voice library whose DLLs live under a shared per-user folder. It
 * reports it as installed, checks for updates by comparing a present DLL's hash with fetched
 * resource info, and downloads it. The resource info is fetched at most once and cached for
 * HasUpdateAsync, DownloadAsync and FileSize. Before downloading, it asks a helper process over a
 * pipe to release the libraries in use.
 */
using System.IO;
using System.IO.Pipes;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Win32;

namespace YukkuriMovieMaker.Voice
{
    class AquesTalkResource(string libraryName, Func<bool> isFixedVersion, string[] dllPaths, string[]? hashKeyDllPaths = null) : IVoiceResource
    {
        readonly static string resourceDir = Path.Combine(AppDirectories.UserDirectory, "resources", "AquesTalk");

        private readonly string libraryName = libraryName;
        private readonly Func<bool> isFixedVersion = isFixedVersion;
        private readonly string[] dllPaths = dllPaths;
        private readonly string[]? hashKeyDllPaths = hashKeyDllPaths;
        /// <summary>
        /// Stays null until the first successful fetch, so FileSize is null until then.
        /// </summary>
        private ResourceInfo? resourceInfo;

        public event EventHandler? DownloadStarted;

        public string Name => libraryName;

        public string Terms => $"{libraryName}をインストールしたYMM4を(株)アクエストの定める個人利用規定の対象外となる使い方（法人や学校での利用、収益化等）をする場合、{libraryName}の使用ライセンスが必要となります。\r\n" + $"※{libraryName}の音声を一切使用しない場合でも、{libraryName}をインストールしたYMM4を個人利用規定の対象外となる使い方をする場合は{libraryName}の使用ライセンスを購入する必要があります。\r\n" + "\r\n" + "個人利用規定\r\n" + "https://www.a-quest.com/licence_free.html\r\n" + "\r\n" + "よくある質問\r\n" + "https://www.a-quest.com/faq.html\r\n" + "\r\n" + "音声合成ライセンスの種類・購入\r\n" + "https://www.a-quest.com/licence.html\r\n" + "\r\n" + $"本プラグインは、(株)アクエストの音声合成ライブラリ{libraryName}を使用しており、その著作権は同社に帰属します。営利目的での使用は当該ライブラリの使用ライセンスが必要です。";

        public string? FileSize => resourceInfo?.Size;

        /// <summary>
        /// True when at least one listed DLL exists, not all: with two paths and one file present,
        /// this is true.
        /// </summary>
        public bool IsDownloaded => dllPaths.Select((string path) => Path.Combine(resourceDir, path)).Where(File.Exists).Any<string>();

        public async Task<bool> HasUpdateAsync()
        {
            try
            {
                resourceInfo ??= await ResourceManager.GetResourceInfoAsync(libraryName);
                // バージョンがfixedかつ、自身がダウンロード済みの場合、アップデートしない
                if (IsDownloaded && isFixedVersion())
                {
                    return false;
                }
                // Prefers hashKeyDllPaths when given and takes the first of them that exists on
                // disk.
                var hashCheckPath = (hashKeyDllPaths ?? dllPaths).Select(path => System.IO.Path.Combine(resourceDir, path)).Where(File.Exists).FirstOrDefault();
                // An update is reported when the local hash does not match the fetched info.
                return !resourceInfo.CompareHash(hashCheckPath);
            }
            catch
            {
                // Any failure, such as a failed fetch, reports "no update" when something is
                // installed; it only propagates when nothing is.
                if (IsDownloaded)
                {
                    return false;
                }
                else
                {
                    throw;
                }
            }
        }
        public async Task DownloadAsync(ProgressMessage progress)
        {
            DownloadStarted?.Invoke(this, EventArgs.Empty);
            // Each message is sent on its own client stream, in this order, and its reply is
            // awaited before the next.
            var unloadMessages = new[] { "at1release", "at1v2release", "at2release", "at10release" };

            // 読み上げ中のライブラリを解放する
            foreach (var unloadMessage in unloadMessages)
            {
                using var stream = Win32Client.Client.CreateClientStream();
                // leaveOpen keeps the stream usable for reading the reply after the writer is
                // disposed.
                using (var writer = new BinaryWriter(stream, Encoding.Unicode, true))
                {
                    writer.Write(unloadMessage);
                }
                using var reader = new BinaryReader(stream, Encoding.Unicode, true);
                // Reads the length-prefixed reply string and discards it; this blocks until the
                // helper answers.
                _ = reader.ReadString();
            }

            progress.Report(-1, Texts.CheckingUpdateMessage);

            resourceInfo ??= await ResourceManager.GetResourceInfoAsync(libraryName);
            await resourceInfo.DownloadAsync(resourceDir, progress);

            // Raised only after the download returns without throwing, so bindings re-read
            // IsDownloaded.
            PropertyChanged?.Invoke(this, new(nameof(IsDownloaded)));
        }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
    }
}
