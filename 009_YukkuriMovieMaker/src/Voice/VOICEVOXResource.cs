/*
 * Downloads and installs a Windows DirectML build of the voice engine into the user resource
 * folder, and reports whether an update is due. HasUpdateAsync asks a resource server for the
 * target version, picks the matching release from the GitHub releases API, and reads a text asset
 * that lists the archive parts. It caches the chosen version and asset list in instance fields.
 * DownloadAsync reuses that cache, or fetches it while still null, then wipes old files, downloads
 * each part, extracts the archives with a bundled 7zr executable and writes the version cache file
 * that later update checks compare against.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// VOICEVOX環境をダウンロードする機能を提供するクラス
    /// </summary>
    partial class VOICEVOXResource : IVoiceResource
    {
        /// <summary>
        /// VOICEVOXのリソース格納先ディレクトリ
        /// </summary>
        private static readonly string resourceDir = Path.Combine(AppDirectories.UserDirectory, "resources", "VOICEVOX");
        /// <summary>
        /// VOICEVOXの最新版リリースバージョンを判断するために使用するファイルのパス
        /// </summary>
        private static readonly string versionCachePath = Path.Combine(resourceDir, "windows-directml", "version-cache-for-ymm.txt");

        public string Name => "VOICEVOX";

        /// <summary>
        /// True when the settings entry whose name equals the context's default name points to an
        /// existing file, or when any of the context's default executable paths exists, including
        /// copies installed by this class under the user directory.
        /// </summary>
        public bool IsDownloaded
        {
            get
            {
                var context = new VOICEVOXEngineContext();
                var defaultEngine = VOICEVOXSettings.Default.Engines.FirstOrDefault(x => x.Name == context.DefaultName);
                if (defaultEngine is not null && !string.IsNullOrWhiteSpace(defaultEngine.Path) && File.Exists(defaultEngine.Path))
                {
                    return true;
                }
                return context.DefaultExePaths.Any(x => File.Exists(x));
            }
        }

        /// <summary>
        /// Keeps the built-in terms text unless HasUpdateAsync fetches the published terms
        /// successfully.
        /// </summary>
        public string Terms { get; private set; } = Texts.VOICEVOXDefaultSoftwareTerms;

        /// <summary>
        /// Assigned only by HasUpdateAsync, so it stays null until an update check has reached the
        /// asset list.
        /// </summary>
        public string FileSize { get; private set; }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Returns false without any network access when an engine is already available outside
        /// this class's install folder; otherwise it compares the remote target tag with the cached
        /// one. As a side effect it fills the version and assets fields that DownloadAsync reuses.
        /// </summary>
        public async Task<bool> HasUpdateAsync()
        {
            try
            {
                var context = new VOICEVOXEngineContext();
                var defaultEngine = VOICEVOXSettings.Default.Engines.FirstOrDefault(x => x.Name == context.DefaultName);
                // The second test skips default paths under the user directory, so a copy
                // installed by this class does not by itself suppress the check; only a configured
                // engine or a separate install does.
                if ((defaultEngine is not null && !string.IsNullOrWhiteSpace(defaultEngine.Path) && File.Exists(defaultEngine.Path))
                     ||
                    (context.DefaultExePaths.Where(x => !x.StartsWith(AppDirectories.UserDirectory)).Where(x => File.Exists(x)).Any()))
                {
                    return false;
                }
                (version, assets) = await GetTargetVersionAssetsAsync();
                // Computed before the cache comparison, so the size is known even when no update
                // is reported.
                FileSize = GetFileSize(assets);
                if (File.Exists(versionCachePath))
                {
                    using var stream = new FileStream(versionCachePath, FileMode.Open, FileAccess.Read);
                    using var reader = new StreamReader(stream);
                    // Exact string comparison with no trimming; the cache file holds only what
                    // DownloadAsync wrote, the full release tag.
                    if (await reader.ReadToEndAsync() == version)
                    {
                        return false;
                    }
                }
                (var success, var termsString) = await TryGetTermsAsync();
                if (success)
                {
                    Terms = termsString;
                }
                return true;
            }
            catch
            {
                // Network or parse failures are swallowed only when some engine copy already
                // exists, so an offline start does not block use of an installed engine.
                if (IsDownloaded)
                {
                    return false;
                }
                throw;
            }
        }

        /// <summary>
        /// Three steps in order: server-chosen version, matching release, then the archive parts
        /// that release lists.
        /// </summary>
        private static async Task<(string version, IEnumerable<JToken> assets)> GetTargetVersionAssetsAsync()
        {
            var (version, prereleaseVersion) = await GetTargetVersionAsync();
            var (targetVersion, release) = await GetTargetReleaseAsync(version, prereleaseVersion);
            return (targetVersion, await Get7ZipAssetsAsync(release));
        }

        private static async Task<(string, string)> GetTargetVersionAsync()
        {
            using var response = await HttpClientFactory.Client.GetAsync($"https://resources.example/php/resources.php?name=VOICEVOX&version={AppVersion.Current}", HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            var json = JObject.Parse(await response.Content.ReadAsStringAsync());
            // A reply that parses but reports a non-success status becomes an exception carrying
            // the server's message.
            if (((string)json["status"]!) != "success")
            {
                throw new Exception(Texts.VOICEVOXGetUpdateInfoFailedMessage + "\r\n" + json["message"]!);
            }
            // Both fields must be present; prerelease_target names the one prerelease tag that may
            // still be chosen.
            var version = (string)json["resource"]!["target"]!;
            var prereleaseVersion = (string)json["resource"]!["prerelease_target"]!;
            return (version, prereleaseVersion);
        }

        /// <summary>
        /// Returns the full tag of the chosen release together with its JSON, which holds the
        /// assets array.
        /// </summary>
        private static async Task<(string, JToken)> GetTargetReleaseAsync(string targetVersion, string targetPrereleaseVersion)
        {
            var client = HttpClientFactory.Client;
            using var request = new HttpRequestMessage(HttpMethod.Get, "https://api.github.com/repos/voicevox/voicevox_engine/releases");
            request.Headers.Add("user-agent", $"YukkuriMovieMaker v{AppVersion.Current}");
            using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            // Drafts are dropped, treating an unparsable flag as not a draft; prereleases pass
            // only when their tag equals the prerelease target; the tag must start with the target
            // plus a dot, so target "0.20" accepts "0.20.1" but not "0.2.1" or "0.20". The first
            // survivor in API order wins.
            var release = JArray.Parse(await response.Content.ReadAsStringAsync())
                               .Where(x => { return !bool.TryParse((string)x["draft"]!, out var draft) || !draft; })
                               .Where(x => { return ((string)x["tag_name"]!) == targetPrereleaseVersion || (!bool.TryParse((string)x["prerelease"]!, out var prerelease) || !prerelease); })
                               .Where(x => ((string)x["tag_name"]!)?.StartsWith(targetVersion + ".")??false)
                               .FirstOrDefault() ?? throw new Exception(Texts.VOICEVOXTargetReleaseNotFound);
            var tag = (string)release["tag_name"]!;
            return (tag, release);
        }

        /// <summary>
        /// Finds the DirectML list asset ending in ".7z.txt", downloads it, and keeps only release
        /// assets whose names appear as lines in that list.
        /// </summary>
        private static async Task<IEnumerable<JToken>> Get7ZipAssetsAsync(JToken release)
        {
            var url = (string?)(release["assets"]!.FirstOrDefault(x =>
            {
                var name = (string)x["name"]!;
                return name.StartsWith("voicevox_engine-windows-directml") && name.EndsWith(".7z.txt");
            }) ?? throw new Exception(Texts.VOICEVOXWindowsCpuTxtNotFound))["browser_download_url"]!;

            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Add("user-agent", $"YukkuriMovieMaker v{AppVersion.Current}");
            var response = await HttpClientFactory.Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync();
            // Lines are split on "\n" only and empty lines are dropped; the names must match asset
            // names exactly.
            var assetNames = content.Split("\n").Where(x => !string.IsNullOrEmpty(x)).ToArray();
            return release["assets"]!.Where(x => assetNames.Contains((string)x["name"]!));
        }

        /// <summary>
        /// Sums the "size" fields, treating unparsable ones as 0, and scales by powers of 1024.
        /// Example: 500000 bytes gives log base 1024 of about 1.89, index 1, 500000/1024 = 488.28,
        /// shown as "488KB"; 1.5 times 1024^3 bytes gives index 3 and "1.50GB".
        /// </summary>
        private static string GetFileSize(IEnumerable<JToken> assets)
        {
            double fileLength = assets.Select(x => long.TryParse((string)x["size"]!, out var length) ? length : 0L).Sum();
            int index = (int)Math.Log(fileLength, 1024);
            var suffix = index switch
            {
                0 => "B",
                1 => "KB",
                2 => "MB",
                3 => "GB",
                4 => "TB",
                _ => "TB"
            };
            var fileSize = fileLength / Math.Pow(1024, index);
            // Two decimals only from GB upward; smaller units are rounded to whole numbers.
            var format = index >= 3 ? "F2" : "F0";
            return fileSize.ToString(format) + suffix;
        }

        /// <summary>
        /// Any failure, including network errors, yields (false, "") so the caller keeps its
        /// existing terms text.
        /// </summary>
        private static async Task<(bool, string)> TryGetTermsAsync()
        {
            var client = HttpClientFactory.Client;
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, "https://raw.githubusercontent.com/VOICEVOX/voicevox_blog/refs/heads/master/src/pages/term.md");
                request.Headers.Add("user-agent", $"YukkuriMovieMaker v{AppVersion.Current}");
                var response = await (client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead));
                response.EnsureSuccessStatusCode();
                var content = await response.Content.ReadAsStringAsync();
                // Strips a leading front-matter block delimited by "---" plus the blank lines
                // after it.
                content = RemoveMarkDownHeaderRegex().Replace(content, "");
                return (true, content);
            }
            catch
            {
                return (false, "");
            }
        }

        /// <summary>
        /// Without Multiline, "^" anchors only at the start of the text; Singleline lets ".*?"
        /// cross lines, and the lazy match stops at the first closing "---".
        /// </summary>
        [GeneratedRegex("^---.*?---(\\r?\\n)*", RegexOptions.Singleline)]
        private static partial Regex RemoveMarkDownHeaderRegex();



        #region インストール対応
        public event EventHandler? DownloadStarted;

        /// <summary>
        /// Can run without a prior HasUpdateAsync, in which case it resolves version and assets
        /// itself.
        /// </summary>
        public async Task DownloadAsync(ProgressMessage progress)
        {
            DownloadStarted?.Invoke(this, EventArgs.Empty);
            if (assets == null)
            {
                (version, assets) = await GetTargetVersionAssetsAsync();
            }
            // Old files are removed before downloading because the archives are placed in the same
            // folder they will be extracted into.
            await DeleteOldFiles(resourceDir, progress);
            var files = await DownloadAssetFiles(resourceDir, assets, progress.GetChildProgress(0, 1));
            try
            {
                await Extract7ZipFilesAsync(resourceDir, files, progress.GetChildProgress(1, 1));

                // Written only after extraction succeeds, so a failed install leaves no cache and
                // the next check reports an update again. FileStream does not create folders, so
                // this relies on the extracted archive providing the "windows-directml" folder.
                using var stream = new FileStream(versionCachePath, FileMode.Create, FileAccess.ReadWrite);
                using var writer = new StreamWriter(stream, Encoding.UTF8);
                await writer.WriteAsync(version);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Archive parts are removed whether extraction succeeded or threw.
                foreach (var file in files)
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
            }
            // Lets bound views re-read IsDownloaded, which is computed from the file system on
            // each access.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsDownloaded)));
        }

        /// <summary>
        /// Shared between HasUpdateAsync, which fills them, and DownloadAsync, which reads them;
        /// version is the full release tag.
        /// </summary>
        private string? version = null;
        private IEnumerable<JToken>? assets = null;

        /// <summary>
        /// Deletes files recursively but leaves folders in place; this also removes the version
        /// cache file. Progress -1 is reported while it runs.
        /// </summary>
        private static async Task DeleteOldFiles(string resourceDir, ProgressMessage progress)
        {
            progress.Report(-1, Texts.DeletingOldFilesProgressMessage);
            await Task.Run(() =>
            {
                if (Directory.Exists(resourceDir))
                {
                    foreach (var file in Directory.GetFiles(resourceDir, "*", SearchOption.AllDirectories))
                    {
                        File.Delete(file);
                    }
                }
            });
        }

        /// <summary>
        /// Downloads assets one at a time; an empty list yields an empty result without touching
        /// the loop.
        /// </summary>
        private static async Task<IEnumerable<string>> DownloadAssetFiles(string dir, IEnumerable<JToken> assets, ProgressMessage progress)
        {
            var fileIndex = 0;
            var fileCount = assets.Count();
            progress.Report(0, Texts.DownloadingMessage);
            var files = new List<string>();
            try
            {
                foreach (var asset in assets)
                {
                    // Each file gets an equal slice of progress: with 3 assets the second reports
                    // within 1/3 to 2/3.
                    var file = await DownloadAssetFileAsync(dir, asset, progress.GetChildProgress((double)fileIndex / fileCount, (double)(fileIndex + 1) / fileCount));
                    files.Add(file);
                    fileIndex++;
                }
            }
            catch
            {
                // Files completed before the failure are deleted so no partial set stays behind;
                // the failing file cleans itself up.
                foreach (var file in files)
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                throw;
            }
            return files;
        }

        /// <summary>
        /// The status check runs before the try block, so a non-success status is not turned into
        /// the retry warning.
        /// </summary>
        private static async Task<string> DownloadAssetFileAsync(string dir, JToken asset, ProgressMessage progress)
        {
            var url = (string)asset["browser_download_url"]!;
            var fileName = (string)asset["name"]!;
            var client = HttpClientFactory.Client;
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Add("user-agent", $"YukkuriMovieMaker v{AppVersion.Current}");
            using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // Downloads straight to the asset's own name in the target folder, overwriting any
            // existing file.
            var tmpFile = Path.Combine(dir, fileName);
            bool isSuccess = false;
            try
            {
                using (var srcStream = await response.Content.ReadAsStreamAsync())
                using (var dstStream = new FileStream(tmpFile, FileMode.Create, FileAccess.ReadWrite))
                {
                    var buffer = new byte[4096];
                    int readCount = 0;
                    // Falls back to the asset's "size" field when the response gives no length or
                    // a zero length; if that also yields 0, progress is reported as -1.
                    var fileLength = response.Content.Headers.ContentLength ?? 0;
                    if (fileLength == 0)
                    {
                        long.TryParse((string)asset["size"]!, out fileLength);
                    }
                    long filePosition = 0;
                    while ((readCount = await srcStream.ReadAsync(buffer)) > 0)
                    {
                        await dstStream.WriteAsync(buffer.AsMemory(0, readCount));
                        filePosition += readCount;
                        progress.Report(fileLength == 0 ? -1 : (double)filePosition / fileLength, $"{Texts.DownloadingMessage}\r\n{fileName}");
                    }
                }
                isSuccess = true;
            }
            catch (HttpRequestException e)
            {
                throw new UserWarningException(Texts.PreaseWaitAndRetryMessage, e);
            }
            catch (IOException e) when (e.HResult is -2147024857 or -2147024784)//ERROR_DISK_FULL or ERROR_HANDLE_DISK_FULL
            {
                // A root such as "C:\" becomes "C" for the message.
                var driveName = Path.GetPathRoot(tmpFile)?.TrimEnd(new char[] { ':', '\\' });
                throw new UserWarningException(string.Format(Texts.DiskFullMessage, driveName), e);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Any exception leaves isSuccess false, so the partial file is deleted before the
                // exception propagates.
                if (isSuccess == false)
                {
                    if (File.Exists(tmpFile))
                        File.Delete(tmpFile);
                }
            }
            return tmpFile;
        }

        /// <summary>
        /// Only single archives and first volumes (".7z.001") are passed to the extractor, which
        /// reads the later numbered volumes from the same folder itself.
        /// </summary>
        private static async Task Extract7ZipFilesAsync(string dir, IEnumerable<string> files, ProgressMessage progress)
        {
            var fileCount = files.Where(x => x.EndsWith(".7z.001") || x.EndsWith(".7z")).Count();
            var fileIndex = 0;
            foreach (var file in files.Where(x => x.EndsWith(".7z.001") || x.EndsWith(".7z")))
            {
                await Extract7ZipFileAsync(dir, file, progress.GetChildProgress((double)fileIndex / fileCount, (fileIndex + 1.0) / fileCount));
                fileIndex++;
            }
        }

        /// <summary>
        /// Runs the bundled 7zr matching the process bitness and waits for it to exit; a missing
        /// executable or a nonzero exit code throws.
        /// </summary>
        private static async Task Extract7ZipFileAsync(string dir, string file, ProgressMessage progress)
        {
            var fileName = Path.GetFileName(file);
            progress.Report(-1, $"{Texts.ExtractingMessage}\r\n{fileName}");
            var platform = Environment.Is64BitProcess ? "x64" : "x86";
            var zipr = Path.Combine(AppDirectories.ResourceDirectory, "bin", platform, "7zr.exe");
            if (!File.Exists(zipr))
            {
                throw new Exception(Texts.FileNotFoundForExtractMessage
                                    + "\r\nFile:" + zipr);
            }
            var startInfo = new ProcessStartInfo()
            {
                FileName = zipr,
                UseShellExecute = false,  // シェル機能を使用しない
                CreateNoWindow = true    // ウィンドウを表示しない
            };
            // "x" extracts with folder structure, "-o" (no space) sets the output folder, and "-y"
            // answers yes to prompts such as overwrites; ArgumentList quotes each value
            // separately.
            startInfo.ArgumentList.Add("x");
            startInfo.ArgumentList.Add($"-o{dir}");
            startInfo.ArgumentList.Add(file);
            startInfo.ArgumentList.Add("-y");
            var process = Process.Start(startInfo)!;
            await process.WaitForExitAsync();
            if (process.ExitCode != 0)
            {
                throw new Exception("7zr exit code: " + process.ExitCode
                                    + "\r\nFile:" + file);
            }
        }
        #endregion
    }
}
