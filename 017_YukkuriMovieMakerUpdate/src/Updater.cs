/*
 * Checks a version on the server, downloads only the files whose SHA256 differs from the installed
 * copy, and hands them to a separate updater process. HasUpdateToAsync must succeed before
 * DownloadAsync or UpdateAsync, because it stores the target version and the file list they read.
 * DownloadAsync hashes the local files through FileHashCache and fetches each changed file into
 * the download folder under temporaryDir, checking its hash. LaunchUpdater then copies the updater
 * out of the app folder and starts it with the app folder, that download folder and the restart
 * arguments.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Security.Cryptography;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Update.Data;

namespace YukkuriMovieMaker.Update
{
    /// <summary>
    /// Reads the version list and the file list of one version from the update server, downloads
    /// the files that differ from the installed ones and starts YukkuriMovieMaker.Updater to copy them.
    /// The server answers "{url}" with one version a line, and "{url}?version=V" with one
    /// "hash&lt;TAB&gt;relative/path" a line (SHA256, hex); "{url}?version=V&amp;file=P" is the file itself.
    /// </summary>
    public class Updater
    {
        /// <summary>
        /// This name is given to the hash cache, while ComputeHash calls SHA256 directly, so cached
        /// and fresh hashes are only comparable while both mean SHA256.
        /// </summary>
        internal const string HashAlgorithmName = "SHA256";
        private static readonly HttpClient httpClient = new();
        private readonly string url;
        private Version? version;
        private IReadOnlyList<(string Hash, string Path)>? files;

        public Updater(string url)
        {
            this.url = url;
        }

        public static async Task<IEnumerable<Version>> GetVersionListAsync(string url)
        {
            return ParseVersionList(await httpClient.GetStringAsync(url).ConfigureAwait(false));
        }

        internal static List<Version> ParseVersionList(string text)
        {
            // Each line is trimmed, which also removes a trailing "\r"; blank or unparsable lines
            // are dropped, so "1.2\r\n\n1.3" gives 1.2 and 1.3.
            return text.Split('\n')
                .Select(x => Version.TryParse(x.Trim(), out var v) ? v : null)
                .OfType<Version>()
                .ToList();
        }

        internal static List<(string Hash, string Path)> ParseFileList(string text)
        {
            // Lines without exactly two non-empty tab-separated fields are dropped; hashes are
            // lowercased to match ComputeHash's lowercase hex.
            return text.Split('\n')
                .Select(x => x.Trim().Split('\t'))
                .Where(x => x.Length == 2 && x[0].Length > 0 && x[1].Length > 0)
                .Select(x => (x[0].ToLowerInvariant(), x[1]))
                .ToList();
        }

        public async Task<bool> HasUpdateToAsync(Version version)
        {
            using var response = await httpClient.GetAsync(GetFileListUrl(version)).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                // A failed request or an empty list returns false and keeps any version and files
                // stored earlier.
                return false;
            }
            var list = ParseFileList(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            if (list.Count == 0)
            {
                return false;
            }
            this.version = version;
            files = list;
            return true;
        }

        public async Task UpdateAsync(string temporaryDir, string rebootArgs, ProgressMessage progress)
        {
            await DownloadAsync(temporaryDir, progress).ConfigureAwait(false);
            LaunchUpdater(temporaryDir, rebootArgs, true);
        }

        public async Task DownloadAsync(string temporaryDir, ProgressMessage progress)
        {
            if (version is null || files is null)
            {
                throw new InvalidOperationException("更新先のバージョンが確認されていません。");
            }

            // An earlier download is removed first, so leftover files are not handed to the
            // updater.
            var downloadDir = GetDownloadDirectory(temporaryDir);
            if (Directory.Exists(downloadDir))
            {
                Directory.Delete(downloadDir, true);
            }
            Directory.CreateDirectory(downloadDir);

            var appDir = AppDirectories.AppDirectory;
            var cachePath = FileHashCache.GetCacheFilePath(appDir);
            var cache = FileHashCache.LoadOrCreate(cachePath, HashAlgorithmName);
            var changed = new List<(string Hash, string Path)>();
            var localFiles = new List<string>();
            foreach (var file in files)
            {
                var localPath = Path.Combine(appDir, ToLocalPath(file.Path));
                localFiles.Add(localPath);
                // A missing local file hashes to an empty string, which never equals a listed
                // hash, so it is always downloaded.
                if (GetFileHash(cache, localPath) != file.Hash)
                {
                    changed.Add(file);
                }
            }
            // The cache is pruned to the listed files and saved before downloading, so the hashes
            // computed here survive a failed download.
            cache.RemoveEntriesExcept(localFiles);
            cache.Save(cachePath);

            for (int i = 0; i < changed.Count; i++)
            {
                var file = changed[i];
                // The progress fraction is reported before each file: with 4 changed files it
                // reads 0, 0.25, 0.5 and 0.75, then 1 at the end.
                progress.Report((double)i / changed.Count, $"{file.Path} ({i + 1}/{changed.Count})");
                var destination = Path.Combine(downloadDir, ToLocalPath(file.Path));
                Directory.CreateDirectory(Path.GetDirectoryName(destination)!);
                var tempPath = destination + ".download";
                using (var response = await httpClient.GetAsync(GetFileUrl(version, file.Path), HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    using var source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                    using var target = new FileStream(tempPath, FileMode.Create, FileAccess.Write);
                    await source.CopyToAsync(target).ConfigureAwait(false);
                }
                // On a hash mismatch, the partial file is deleted and the download stops; files
                // already moved stay in the download folder.
                if (ComputeHash(tempPath) != file.Hash)
                {
                    File.Delete(tempPath);
                    throw new InvalidDataException("ダウンロードしたファイルが壊れています: " + file.Path);
                }
                FileHashCache.MoveWithRetry(tempPath, destination);
            }
            progress.Report(1, string.Empty);
        }

        /// <summary>
        /// Starts YukkuriMovieMaker.Updater from a copy in temporaryDir, so that its own files in the
        /// app folder can be overwritten: it copies the downloaded files over the app and, when
        /// restart is true, starts the editor again with rebootArgs.
        /// </summary>
        public void LaunchUpdater(string temporaryDir, string rebootArgs, bool restart)
        {
            var appDir = AppDirectories.AppDirectory;
            var updaterDir = Path.Combine(temporaryDir, "updater");
            Directory.CreateDirectory(updaterDir);
            // The updater needs only the framework; without its deps.json, which names the app's
            // libraries, it starts from the copy alone.
            foreach (var file in Directory.GetFiles(appDir, "YukkuriMovieMaker.Updater.*").Where(x => !x.EndsWith(".deps.json")))
            {
                File.Copy(file, Path.Combine(updaterDir, Path.GetFileName(file)), true);
            }
            var psi = new ProcessStartInfo(Path.Combine(updaterDir, "YukkuriMovieMaker.Updater.exe"))
            {
                UseShellExecute = false,
                WorkingDirectory = updaterDir,
            };
            // The updater receives its arguments in this order: app folder, download folder,
            // restart arguments, and then "--restart" only when restarting.
            psi.ArgumentList.Add(appDir);
            psi.ArgumentList.Add(GetDownloadDirectory(temporaryDir));
            psi.ArgumentList.Add(rebootArgs);
            if (restart)
            {
                psi.ArgumentList.Add("--restart");
            }
            Process.Start(psi);
        }

        internal static string GetDownloadDirectory(string temporaryDir) => Path.Combine(temporaryDir, "update");

        internal static string GetFileHash(FileHashCache cache, string path)
        {
            var info = new FileInfo(path);
            if (!info.Exists)
            {
                return string.Empty;
            }
            // A cached hash is reused only while the file's length and UTC last-write time match
            // what was stored; otherwise it is recomputed and cached.
            if (cache.TryGetHash(path, info.Length, info.LastWriteTimeUtc, out var hash))
            {
                return hash!;
            }
            hash = ComputeHash(path);
            cache.Set(path, info.Length, info.LastWriteTimeUtc, hash);
            return hash;
        }

        internal static string ComputeHash(string path)
        {
            using var stream = File.OpenRead(path);
            return Convert.ToHexString(SHA256.HashData(stream)).ToLowerInvariant();
        }

        /// <summary>
        /// Both separators are mapped, so "a/b" and "a\b" name the same local file.
        /// </summary>
        private static string ToLocalPath(string path) => path.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);

        /// <summary>
        /// The version is escaped; GetFileUrl appends the escaped path to this URL as the file
        /// parameter.
        /// </summary>
        private string GetFileListUrl(Version version) => $"{url}?version={Uri.EscapeDataString(version.ToString())}";

        private string GetFileUrl(Version version, string path) => $"{GetFileListUrl(version)}&file={Uri.EscapeDataString(path)}";
    }
}
