/*
 * Fetches a repository's releases from a web service and maps the JSON reply onto GitHubRelease
 * and GitHubReleaseAsset, whose JsonProperty names follow the field names of GitHub's releases
 * API.
 */
using Newtonsoft.Json;
using System.Net.Http;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Update
{
    /// <summary>A release of a GitHub repository, in the shape of GitHub's releases API.</summary>
    public class GitHubRelease
    {
        [JsonProperty("name")]
        public string? Name { get; set; }
        [JsonProperty("tag_name")]
        public string? TagName { get; set; }
        [JsonProperty("prerelease")]
        public bool Prerelease { get; set; }
        [JsonProperty("body")]
        public string? Body { get; set; }
        [JsonProperty("assets")]
        public GitHubReleaseAsset[]? Assets { get; set; }
    }

    /// <summary>A file attached to a <see cref="GitHubRelease"/>.</summary>
    public class GitHubReleaseAsset
    {
        [JsonProperty("name")]
        public string? Name { get; set; }
        [JsonProperty("browser_download_url")]
        public string? BrowserDownloadUrl { get; set; }
    }

    /// <summary>
    /// Reads a repository's releases through the same zenvelio.net service that
    /// <see cref="GitHubReleasesPluginSummaries"/> uses.
    /// </summary>
    public static class GitHubReleasesAPI
    {
        public static async Task<GitHubRelease[]?> GetReleasesFromZenvelioNetAsync(string user, string repo)
        {
            // User and repository names are escaped, so a slash or space in them stays inside its
            // own path segment.
            var url = $"https://zenvelio.net/api/ymm4plugins/github/releases/{Uri.EscapeDataString(user)}/{Uri.EscapeDataString(repo)}";
            var client = HttpClientFactory.Client;
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.UserAgent.ParseAdd($"YukkuriMovieMaker v{AppVersion.Current}");
            // ResponseHeadersRead returns once the headers arrive, so the status is checked before
            // the body is read; a non-success status throws HttpRequestException.
            using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            var text = await response.Content.ReadAsStringAsync();
            // Parsed with the shared default settings, and an empty body yields null rather than
            // an array.
            return Json.Json.LoadFromText<GitHubRelease[]>(text);
        }
    }
}
