/*
 * Opens one .ymme file as a zip archive and prepares what the install dialog shows: the plugin
 * name, a readme text and the list of files to install. The constructor also works out the folder
 * prefix shared by all file entries, which is stripped when files are extracted, and it may rename
 * the plugin after the archive's top folder. InstallAsync then waits for a running
 * YukkuriMovieMaker to exit and writes each file entry under the plugin directory, refusing paths
 * that would leave it. The archive stays open from construction until Dispose, so installing must
 * happen before the instance is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Installer
{
    internal class PluginInstallerViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Owns the file handle; the archive is opened with leaveOpen set, so Dispose closes the
        /// archive and this stream separately.
        /// </summary>
        private readonly Stream stream;
        private readonly ZipArchive zipArchive;
        /// <summary>
        /// Matched case-insensitively against entry names with their extension removed when looking
        /// for a readme.
        /// </summary>
        private static readonly string[] readmeNames = ["readme", "利用規約"];
        private static readonly string[] readmeExtensions = [".txt", ".md"];
        private bool isInstalling;

        public event PropertyChangedEventHandler? PropertyChanged;

        public string PluginName { get; }
        public string FilePath { get; }
        public string Message => string.Format(Texts.InstallPluginMessage, PluginName);
        public string Readme { get; }
        public IEnumerable<string> InstallFiles { get; }
        public bool IsInstalling
        {
            get => isInstalling;
            set
            {
                isInstalling = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsInstalling)));
            }
        }
        public string InstallingMessage
        {
            get => installingMessage;
            set
            {
                installingMessage = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InstallingMessage)));
            }
        }
        public bool Success { get; private set; }

        private readonly string commonPath;
        private string installingMessage = "";

        public PluginInstallerViewModel(string file)
        {
            PluginName = Path.GetFileNameWithoutExtension(file);
            FilePath = file;

            // Registers the code-page provider so Shift_JIS can decode entry names that are not
            // flagged as UTF-8.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var shiftJISEncoding = Encoding.GetEncoding("shift-jis");
            stream = new FileStream(file, FileMode.Open, FileAccess.Read);
            zipArchive = new ZipArchive(stream, ZipArchiveMode.Read, true, shiftJISEncoding);
            // Prefers an entry named readme or 利用規約 with any extension; only if there is none does
            // it fall back to the first .txt or .md entry anywhere in the archive.
            var readmeEntry =
                zipArchive.Entries
                .Where(x => readmeNames.Any(y => y.Equals(Path.GetFileNameWithoutExtension(x.Name), StringComparison.OrdinalIgnoreCase)))
                .FirstOrDefault() ??
                zipArchive.Entries
                .Where(x => readmeExtensions.Any(y => y.Equals(Path.GetExtension(x.Name), StringComparison.OrdinalIgnoreCase)))
                .FirstOrDefault();
            if (readmeEntry is not null)
            {
                using var readmeEntryStream = readmeEntry.Open();
                // The readme is read with the StreamReader default, UTF-8 unless a byte order mark
                // says otherwise.
                using var streamReader = new StreamReader(readmeEntryStream);
                Readme = streamReader.ReadToEnd();
            }
            else
            {
                Readme = Texts.ReadmeNotFound;
            }

            // 共通パスを得る
            commonPath =
                zipArchive.Entries
                .Where(x => x.Length > 0)
                .Select(x => x.FullName)
                .Select(x =>
                {
                    // Zero-length entries, such as directory entries, are left out; for each file
                    // the path segments are kept without the file name, so "Foo/sub/b.dll" gives
                    // Foo, sub.
                    var directories = x.Split('/');
                    return directories.Take(Math.Max(0, directories.Length - 1));
                })
                .DefaultIfEmpty([])
                .Aggregate((x, y) =>
                {
                    // Pairs of segment lists are reduced to their longest equal prefix, so Foo,sub
                    // and Foo give Foo; a file at the archive root makes the result empty, and the
                    // surviving segments are then joined with backslashes.
                    return x.Zip(y, (a, b) =>
                    {
                        if (a == b)
                        {
                            return a;
                        }
                        return null;
                    })
                    .TakeWhile(z => z != null)
                    .ToArray()!;
                })
                .DefaultIfEmpty(string.Empty)
                .Aggregate((x, y) => x + '\\' + y);
            // The trailing backslash makes commonPath as long as the matching FullName prefix,
            // because each '/' maps to one '\', so Substring(commonPath.Length) strips that
            // prefix; "Foo" becomes "Foo\" and strips "Foo/".
            if (!string.IsNullOrEmpty(commonPath))
            {
                commonPath = commonPath + '\\';
            }
            // If no plugin folder named after the file exists yet, the first folder of the common
            // prefix becomes the plugin name: MyPlugin.ymme holding Foo/x.dll installs as Foo,
            // while an existing MyPlugin folder keeps the file name. Only the first segment is
            // used, even when the stripped prefix is deeper.
            if (commonPath != "\\" && !Directory.Exists(GetPluginDirectory(PluginName)))
            {
                var firstDirectory = commonPath.Split('\\')
                    .Where(x => !string.IsNullOrEmpty(x))
                    .FirstOrDefault();
                if (!string.IsNullOrEmpty(firstDirectory))
                {
                    PluginName = firstDirectory;
                }
            }

            // A deferred query over the open archive, evaluated each time it is enumerated; the
            // names keep their '/' separators and lose the common prefix.
            InstallFiles = zipArchive.Entries
                .Where(x => x.Length > 0)
                .Select(x => x.FullName)
                .Select(x => x.Substring(commonPath.Length));
        }

        /// <summary>
        /// Uses user\plugin three levels above the installer's directory when CanWrite reports that
        /// directory writable, and otherwise the plugin folder under LocalApplicationData; an empty
        /// name yields the plugin root itself.
        /// </summary>
        private static string GetPluginDirectory(string pluginName)
        {
            var dllDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!;
            if (DirectoryAccess.CanWrite(dllDir))
            {
                return Path.Combine(dllDir, "..\\..\\..\\user\\plugin", pluginName);
            }

            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "YukkuriMovieMaker",
                "v4",
                "plugin",
                pluginName);
        }

        /// <summary>
        /// Resolves relativePath against baseDirectory and throws InvalidDataException unless the
        /// result lies under it; "..\x.dll" resolves beside the base and is refused. The appended
        /// backslash stops a sibling such as plugin\FooBar from passing as a child of plugin\Foo.
        /// </summary>
        private static string GetPathInside(string baseDirectory, string relativePath)
        {
            var basePath = Path.GetFullPath(baseDirectory).TrimEnd('\\') + '\\';
            var fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Invalid path: " + relativePath);
            }
            return fullPath;
        }

        public async Task InstallAsync()
        {
            // The whole install runs on a thread-pool thread so the dialog stays responsive;
            // exceptions reach the awaiting caller after the finally block has cleared
            // IsInstalling.
            await Task.Run(async () =>
            {
                try
                {
                    IsInstalling = true;
                    InstallingMessage = Texts.WaitingYMM4Shutdown;

                    await WaitForYMM4Shutdown();

                    InstallingMessage = Texts.Installing;

                    // The plugin name also goes through GetPathInside, so a name containing ..
                    // segments cannot point outside the plugin root.
                    var pluginDir = GetPathInside(GetPluginDirectory(string.Empty), PluginName);
                    if (!Directory.Exists(pluginDir))
                    {
                        Directory.CreateDirectory(pluginDir);
                    }

                    // The retry counter is shared by all entries and never reset, so at most 30
                    // one-second waits happen across the whole install.
                    int retry = 0;

                    foreach (var entry in zipArchive.Entries)
                    {
                        if (entry.Length > 0)
                        {
                            var path = GetPathInside(pluginDir, entry.FullName.Substring(commonPath.Length).Replace("/", "\\"));
                            var dir = Path.GetDirectoryName(path)!;
                            if (!Directory.Exists(dir))
                            {
                                Directory.CreateDirectory(dir);
                            }
                            using var entryStream = entry.Open();
                            // An IOException, for instance from a file that is still locked, leads
                            // to a one-second wait and another attempt; FileMode.Create replaces
                            // any existing file.
                            while (true)
                            {
                                try
                                {
                                    using FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
                                    // エントリストリームの内容をファイルストリームにコピーします。
                                    entryStream.CopyTo(fileStream);
                                    break;
                                }
                                catch (IOException)
                                {
                                    if (retry >= 30)
                                    {
                                        throw;
                                    }
                                    await Task.Delay(1000);
                                    retry++;
                                }
                            }
                        }
                    }

                    // Success is set only after every file entry has been written; any exception
                    // skips it, so App neither lists nor deletes that archive.
                    Success = true;
                }
                finally
                {
                    IsInstalling = false;
                }
            });
        }

        /// <summary>
        /// Expects YukkuriMovieMaker.exe three directory levels above the installer's directory,
        /// the same base the plugin and settings paths use. Only a running process whose main
        /// module path equals that path exactly counts. If one is found, the executable is started
        /// again with the argument Shutdown, and the wait lasts until the original process exits,
        /// with no timeout.
        /// </summary>
        private async Task WaitForYMM4Shutdown()
        {
            // プロジェクトパスを得る
            var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!;
            for (int i = 0; i < 3; i++)
            {
                directory = Path.GetDirectoryName(directory)!;
            }
            var ymm4Path = Path.Combine(directory, "YukkuriMovieMaker.exe");

            // もしYMM4のパスと同じパスで実行中のプロセスがあった場合はShutdown発行後終了を待つ
            var ymm4Process = Process.GetProcessesByName("YukkuriMovieMaker")
                .Where(x => x.MainModule!.FileName == ymm4Path).FirstOrDefault();
            if (ymm4Process is null)
            {
                return;
            }

            // シャットダウンのためのプロセスを起動
            Process.Start(ymm4Path, "Shutdown");

            await Task.Run(() =>
            {
                ymm4Process?.WaitForExit();
            });
        }


        #region IDisposable

        private bool disposedValue = false;

        /// <summary>
        /// Disposes the archive before the stream under it; later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    zipArchive.Dispose();
                    stream.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
