/*
 * Describes one downloadable plugin release and downloads its package. TryParse builds an instance
 * from a GitHub release only when a version can be taken from the release name or tag and an asset
 * ending in .ymme exists. The chosen asset URL is stored privately and later used by
 * DownloadAsync, which streams the file into a directory while reporting progress. The release
 * body is exposed as a Markdown description.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Update
{
    public partial class GitHubReleasesPluginUpdateInfo : IPluginUpdateInfo
    {
        /// <summary>
        /// URL of the package asset. Its last path segment becomes the saved file name.
        /// </summary>
        private string downloadUrl;

        public GitHubReleasesPluginUpdateInfo(string displayName, PluginVersion version, bool isPrerelease, string downloadUrl, string description)
        {
            this.downloadUrl = downloadUrl;
            DisplayName = displayName;
            Version = version;
            IsPrerelease = isPrerelease;
            Description = description;
            // Instances built through TryParse always get true here, because TryParse rejects
            // releases without a URL.
            CanDownload = !string.IsNullOrEmpty(this.downloadUrl);
        }

        public string DisplayName { get; }

        public PluginVersion Version { get; }

        public bool IsPrerelease { get; }

        public DescriptionFormat DescriptionFormat => DescriptionFormat.Markdown;

        public string Description { get; }

        public bool CanDownload { get; }

        public static bool TryParse(GitHubRelease release, [NotNullWhen(true)] out GitHubReleasesPluginUpdateInfo? info)
        {
            info = null;
            if (release == null) return false;
            if (string.IsNullOrEmpty(release.Name)) return false;
            // The name is searched first, so a name like "MyPlugin v1.2.3-beta.1" yields
            // "1.2.3-beta.1". The tag is tried only when the name has no match.
            string? versionString = VersionRegex().Match(release.Name).Value;
            if (string.IsNullOrEmpty(versionString))
                versionString = VersionRegex().Match(release.TagName ?? string.Empty).Value;
            // A match needs at least two dot-separated numbers, so a bare "2" gives an empty
            // string and parsing fails.
            if (!PluginVersion.TryParse(versionString, out var version)) return false;
            // Assets with a null name are skipped, and among the .ymme assets the first one wins.
            var url = release.Assets?
                .Where(a => a.Name?.EndsWith(".ymme") ?? false)
                .Select(a => a.BrowserDownloadUrl)
                .FirstOrDefault();
            if (string.IsNullOrEmpty(url)) return false;
            info = new GitHubReleasesPluginUpdateInfo(release.Name, version, release.Prerelease, url, release.Body ?? string.Empty);
            return true;
        }

        public async Task<string?> DownloadAsync(string dir, ProgressMessage progress, CancellationToken token)
        {
            // For a URL ending in /v1.0/Foo.ymme the name is Foo.ymme. Empty, "." and ".." names
            // are rejected so that Path.Combine cannot resolve to dir itself or its parent.
            string fileName = Path.GetFileName(downloadUrl.Split('/').Last());
            if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
                throw new InvalidDataException("Invalid download file name: " + downloadUrl);
            var path = Path.Combine(dir, fileName);
            var client = HttpClientFactory.Client;
            var request = new HttpRequestMessage(HttpMethod.Get, downloadUrl);
            request.Headers.UserAgent.ParseAdd($"YukkuriMovieMaker v{AppVersion.Current}");
            // Reading only the headers first lets the body be streamed in chunks instead of being
            // buffered whole.
            using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token);
            response.EnsureSuccessStatusCode();
            // This is null when the server sends no Content-Length, and then no progress is
            // reported at all.
            var totalBytes = response.Content.Headers.ContentLength;
            using var contentStream = await response.Content.ReadAsStreamAsync(token);
            // File.Create overwrites any existing file with the same name in dir.
            await using var fileStream = File.Create(path);
            var buffer = new byte[81920];
            long totalRead = 0;
            int bytesRead;
            // Copies in 81920-byte chunks until the stream ends, passing the token to every read
            // and write.
            while ((bytesRead = await contentStream.ReadAsync(buffer, token)) > 0)
            {
                await fileStream.WriteAsync(buffer.AsMemory(0, bytesRead), token);
                totalRead += bytesRead;
                if (totalBytes != null)
                {
                    // Fraction from 0 to 1. For example, 40960 bytes read out of 163840 reports
                    // 0.25.
                    double progressValue = (double)totalRead / totalBytes.Value;
                    var progressMessage = string.Format(Texts.DownloadingFileMessage, fileName, totalRead, totalBytes.Value);
                    progress.Report(progressValue, progressMessage);
                }
            }
            return path;
        }

        /// <summary>
        /// Matches two to four dot-separated numbers, plus an optional hyphen suffix that runs up
        /// to the next whitespace.
        /// </summary>
        [GeneratedRegex(@"\d+(\.\d+){1,3}(-[^\s]+)?")]
        private static partial Regex VersionRegex();
    }
}
