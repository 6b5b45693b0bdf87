/*
 * Fetches the list of plugin release summaries as JSON from a web service, optionally the
 * prerelease list, and deserializes it into an array. HTTP errors and unparsable responses surface
 * as exceptions.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;

namespace YukkuriMovieMaker.Plugin.Update
{
    public class GitHubReleasesPluginSummaries
    {
        public static async Task<GitHubReleasesPluginSummary[]> GetSummariesAsync(bool prerelease)
        {
            var url = "https://zenvelio.net/api/ymm4plugins/github/list";
            // Prerelease mode adds one more path segment to the list endpoint.
            if (prerelease)
            {
                url += "/" + "prerelease";
            }

            var client = HttpClientFactory.Client;
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.UserAgent.ParseAdd($"YukkuriMovieMaker v{AppVersion.Current}");
            // ResponseHeadersRead returns once the headers arrive, and the body is read afterwards
            // as a single string.
            using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            var text = await response.Content.ReadAsStringAsync();
            // A null parse result throws an exception that carries the raw response text to help
            // diagnosis.
            return Json.Json.LoadFromText<GitHubReleasesPluginSummary[]>(text) ?? throw new Exception("Failed to parse json: \r\n" + text);
        }
    }
}
