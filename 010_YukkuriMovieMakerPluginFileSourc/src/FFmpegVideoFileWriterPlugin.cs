/*
 * Exposes an FFmpeg-based video writer to the host and manages the FFmpeg and OpenH264 binaries it
 * needs, which live under the user resources directory. NeedDownloadResources checks for
 * ffmpeg.exe and compares the version stored in a JSON info file with FFmpegVersion.
 * DownloadResources first resolves the FFmpeg archive URL. It then downloads three files into
 * temporary files with retries, extracts the zip and the bzip2 DLL into that directory, copies the
 * license, and writes the info file last. The writer and the config view share the
 * FFmpegVideoFileWriterSettings.Default instance.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Player;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.FileWriter;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;
using System.Threading;
using SharpCompress.Compressors.BZip2;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public class FFmpegVideoFileWriterPlugin : IVideoFileWriterPlugin
    {
        /// <summary>
        /// Name of the JSON file that records the installed FFmpegVersion; NeedDownloadResources
        /// reads it back.
        /// </summary>
        const string FFmpegInfoFileName = "ffmpeg-ymm4.json";
        const string FFmpegVersion = "7.0.0";
        const string OpenH264Version = "2.4.1";
        public string Name => Texts.FFmpegVideoFileWriterPluginName;

        public VideoFileWriterOutputPath OutputPathMode => VideoFileWriterOutputPath.File;

        public IVideoFileWriter CreateVideoFileWriter(string file, VideoInfo videoInfo)
        {
            // videoInfo is not passed on; the writer reads the shared default settings, which
            // GetVideoConfigView fills from the project's video info.
            return new FFmpegVideoFileWriter(file, FFmpegVideoFileWriterSettings.Default);
        }

        public bool NeedDownloadResources()
        {
            var ffmpegExePath = GetFFmpegExePath();
            // With no executable there is nothing installed, so a download is required.
            if (!File.Exists(ffmpegExePath))
                return true;
            var ffmpegInfoPath = Path.Combine(GetFFmpegDllDirectory(), FFmpegInfoFileName);
            // If the executable is present but the info file is absent, the installed copy is kept
            // as it is.
            if (!File.Exists(ffmpegInfoPath))
                return false;
            var ffmpegInfo = Json.Json.Load<FFmpegResourceInfo>(ffmpegInfoPath);
            // An info file that loads as null is likewise treated as up to date.
            if (ffmpegInfo is null)
                return false;
            // Example: a recorded version such as 6.1.0 differs from 7.0.0, so a re-download is
            // requested.
            return ffmpegInfo.Version != FFmpegVersion;
        }

        public async Task DownloadResources(ProgressMessage progress, CancellationToken token)
        {
            var dir = GetFFmpegDllDirectory();
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            progress.Report(0, Texts.FFmpegGetDownloadUrlProgressMessage);

            // The archive location is itself fetched remotely, so it goes through the same retry
            // policy as the downloads.
            var url = await DownloadRetryAsync(() => GetFFmpegResourceURLAsync(token), progress, token).ConfigureAwait(false);

            await using var ffmpegFile = await DownloadRetryAsync(() => DownloadZipFileAsync(url, progress.GetChildProgress(0, 0.25), token), progress, token).ConfigureAwait(false);
            await using var openH264File = await DownloadRetryAsync(() => DownloadZipFileAsync(GetOpenH264ResourceURL(), progress.GetChildProgress(0.25, 0.50), token), progress, token).ConfigureAwait(false);
            await using var openH264LicenseFile = await DownloadRetryAsync(() => DownloadZipFileAsync("https://www.openh264.org/BINARY_LICENSE.txt", progress.GetChildProgress(0.25, 0.50), token), progress, token).ConfigureAwait(false);
            // Progress ranges split the whole run: downloads use 0 to 0.5, zip extraction 0.5 to
            // 0.75 and DLL decompression 0.75 to 1.
            await ExtractZipFileAsync(ffmpegFile.FullName, dir, progress.GetChildProgress(0.50, 0.75), token).ConfigureAwait(false);
            await ExtractBZip2FileAsync(openH264File.FullName, dir, "libopenh264.dll", progress.GetChildProgress(0.75, 1.00), token).ConfigureAwait(false);

            // Overwrites any license copy already in the directory.
            File.Copy(openH264LicenseFile.FullName, Path.Combine(dir, "libopenh264dll_license.txt"), true);

            // The version record is written only after every file above is in place.
            Json.Json.Save(new FFmpegResourceInfo(FFmpegVersion), Path.Combine(dir, FFmpegInfoFileName), null);

            // Reported just before the await using declarations dispose the three temporary files
            // on return.
            progress.Report(1, Texts.FFmpegDeletingTemporaryFilesProgressMessage);
        }

        /// <summary>
        /// Takes a factory so that each attempt starts a fresh request, and passes a count of 3 and
        /// a 5 second delay to RetryOnExceptionAsync. The filter marks as retryable HTTP failures,
        /// a response that ended prematurely, and IO errors wrapping a socket error or the given
        /// native error code.
        /// </summary>
        async Task<T> DownloadRetryAsync<T>(Func<Task<T>> taskFactory, ProgressMessage progress, CancellationToken cancellationToken)
        {
            return await taskFactory.RetryOnExceptionAsync(
                3,
                TimeSpan.FromSeconds(5),
                e => e is HttpRequestException or { Message: "The response ended prematurely." }
                    or IOException { InnerException: Win32Exception { NativeErrorCode: unchecked((int)0x80090330) } }
                    or IOException { InnerException: SocketException },
                (e, retry, delay) =>
                {
                    // Each retry is logged and also shown in the progress text, together with the
                    // delay in seconds.
                    var message = string.Format(Texts.FFmpegDownloadFailedRetryMessage, e.Message, delay.TotalSeconds);
                    Log.Default.Write(message, e);
                    progress.Report(0, message);
                },
                $"{Texts.FFmpegDownloadFailedMessage}\r\n---",
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Streams the response body into a new temporary file and returns it; the caller owns the
        /// file and disposes it.
        /// </summary>
        static async Task<TemporaryFile> DownloadZipFileAsync(string url, ProgressMessage progress, CancellationToken token)
        {
            var tempFile = new TemporaryFile("tmp");
            try
            {
                progress.Report(0, Texts.FFmpegAccessingDownloadUrlProgressMessage);
                // ResponseHeadersRead returns once the headers arrive, so the body is streamed
                // instead of buffered and progress can be shown while it copies.
                using var response = await HttpClientFactory.Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
                using var responseStream = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false);
                using var stream = new FileStream(tempFile.FullName, FileMode.Create, FileAccess.ReadWrite);

                response.EnsureSuccessStatusCode();
                long? length = response.Content.Headers.ContentLength;

                // The copy runs in the background while the loop below polls the file position
                // about every 33 ms.
                var task = responseStream.CopyToAsync(stream, token);

                while (!task.IsCompleted)
                {
                    var position = stream.Position;
                    // Without a Content-Length the fraction is reported as -1 and the total as
                    // ???. With one, 5,000,000 of 20,000,000 bytes reports 0.25.
                    progress.Report(length is not null ? (double)position / length.Value : -1, $"{Texts.DownloadingMessage} {position} / {length?.ToString() ?? "???"}");
                    await Task.Delay(33, token).ConfigureAwait(false);
                }
                // Awaiting the finished task rethrows any error from the copy.
                await task.ConfigureAwait(false);
            }
            catch
            {
                // On any failure the temporary file is disposed before rethrowing, so only a
                // successful call hands a file to the caller.
                tempFile.Dispose();
                throw;
            }
            return tempFile;
        }

        static async Task ExtractZipFileAsync(string zip, string dir, ProgressMessage progress, CancellationToken token)
        {
            try
            {
                using var archive = ZipFile.Open(zip, ZipArchiveMode.Read);
                int index = 0, total = archive.Entries.Count;
                foreach (var entry in archive.Entries)
                {
                    // Entries with an empty Name are directory entries and are skipped. Because
                    // only entry.Name is used, files from subfolders land flat in dir, and a file
                    // with the same name as an existing one replaces it.
                    if (!string.IsNullOrEmpty(entry.Name))
                    {
                        // The fraction is files written so far divided by the total entry count.
                        progress.Report((double)index / total, $"{Texts.ExtractingMessage} {index + 1}/{total}\r\n{entry.Name}");
                        using var entryStream = entry.Open();
                        using var fileStream = new FileStream(Path.Combine(dir, entry.Name), FileMode.Create, FileAccess.ReadWrite);
                        await entryStream.CopyToAsync(fileStream, token).ConfigureAwait(false);
                        ++index;
                    }
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // Permission failures are rethrown as a WarningException that carries the
                // localized message; other exceptions propagate unchanged.
                throw new WarningException(Texts.ExtractFailedMessage + "\r\n" + e.Message, e);
            }
        }

        static async Task ExtractBZip2FileAsync(string bzip, string dir, string name, ProgressMessage progress, CancellationToken token)
        {
            try
            {
                using var inFileStream = new FileStream(bzip, FileMode.Open, FileAccess.Read);
                // Decompresses the downloaded file into dir/name, replacing any existing file with
                // that name.
                using var bz2stream = new BZip2Stream(inFileStream, SharpCompress.Compressors.CompressionMode.Decompress, true);
                using var outFileStream = new FileStream(Path.Combine(dir, name), FileMode.Create, FileAccess.ReadWrite);
                progress.Report(0, $"{Texts.ExtractingMessage} {name}");
                await bz2stream.CopyToAsync(outFileStream, token).ConfigureAwait(false);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new WarningException(Texts.ExtractFailedMessage + "\r\n" + e.Message, e);
            }
        }

        public static string GetFFmpegExePath() => Path.Combine(GetFFmpegDllDirectory(), "ffmpeg.exe");
        /// <summary>
        /// The installer and the writer both find the binaries through these two paths.
        /// </summary>
        public static string GetFFmpegDllDirectory() => Path.Combine(AppDirectories.UserDirectory, "resources", "ffmpeg");

        static async Task<string> GetFFmpegResourceURLAsync(CancellationToken token)
        {
            var url = "https://downloads.example/Install/YukkuriMovieMaker_v4/addon/ffmpeg_exe.txt";
            using var response = await HttpClientFactory.Client.GetAsync(url, token).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            var baseUrl = await response.Content.ReadAsStringAsync(token).ConfigureAwait(false);
            // Example: version 7.0.0 in a 64-bit process appends 7_0_0_win64.zip to the fetched
            // text, which is used as the prefix exactly as received.
            var replaced = FFmpegVersion.Replace(".", "_");
            var bit = Environment.Is64BitProcess ? "win64" : "win32";
            return $"{baseUrl}{replaced}_{bit}.zip";
        }

        static string GetOpenH264ResourceURL()
        {
            var bit = Environment.Is64BitProcess ? "win64" : "win32";
            return $"https://ciscobinary.openh264.org/openh264-{OpenH264Version}-{bit}.dll.bz2";
        }

        public string GetFileExtention()
        {
            // The ffmpeg "f" format option in the video args, then in the audio args, picks the
            // extension unless its value is "null". For example, f=mkv gives .mkv; otherwise the
            // result is .mp4.
            if (FFmpegVideoFileWriterSettings.Default.VideoArgs.TryGetValue("f", out var f) && f != "null")
                return "." + f;
            else if (FFmpegVideoFileWriterSettings.Default.AudioArgs.TryGetValue("f", out var fa) && fa != "null")
                return "." + fa;
            return ".mp4";
        }

        public UIElement GetVideoConfigView(string projectName, VideoInfo videoInfo, int length)
        {
            // Writes this project's size, rates and length into the shared default settings, which
            // CreateVideoFileWriter later uses.
            var settings = FFmpegVideoFileWriterSettings.Default;
            settings.Width = videoInfo.Width;
            settings.Height = videoInfo.Height;
            settings.FPS = videoInfo.FPS;
            settings.Hz = videoInfo.Hz;
            settings.Length = length;
            return new FFmpegVideoFileWriterConfigView
            {
                DataContext = new FFmpegVideoFileWriterConfigViewModel()
            };
        }
    }
}
