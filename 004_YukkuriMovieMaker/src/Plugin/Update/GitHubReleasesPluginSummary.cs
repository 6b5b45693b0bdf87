/*
 * Plain data record that Newtonsoft.Json fills from one element of the summary list, mapping
 * snake_case JSON keys to properties. String fields start empty, so a key missing from the JSON
 * leaves them empty rather than null.
 */
using Newtonsoft.Json;

namespace YukkuriMovieMaker.Plugin.Update
{
    public class GitHubReleasesPluginSummary
    {
        [JsonProperty("user")]
        public string User { get; set; } = "";
        [JsonProperty("repo")]
        public string Repo { get; set; } = "";
        [JsonProperty("name")]
        public string Name { get; set; } = "";
        [JsonProperty("tag_name")]
        public string TagName { get; set; } = "";
        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }
        [JsonProperty("published_at")]
        public DateTime PublishedAt { get; set; }
        /// <summary>
        /// Kept as a raw string, unlike the two timestamps above, which are parsed into DateTime.
        /// </summary>
        [JsonProperty("crawled_at")]
        public string CrawledAt { get; set; } = "";
        [JsonProperty("prerelease")]
        public bool Prerelease { get; set; }
        [JsonProperty("file_name")]
        public string FileName { get; set; } = "";
        [JsonProperty("browser_download_url")]
        public string BrowserDownloadUrl { get; set; } = "";
    }
}
