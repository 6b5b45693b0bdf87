/*
 * Downloads the plugin catalog as YAML from a web service and deserializes it into catalog items,
 * held through the primary-constructor parameter. Unknown YAML keys are ignored, and the type
 * field is read by PluginTypeYamlConverter. A non-success HTTP status throws from
 * EnsureSuccessStatusCode before any parsing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Update
{
    public class PluginCatalog(IReadOnlyList<PluginCatalogItem> plugins)
    {
        public IReadOnlyList<PluginCatalogItem> Plugins => plugins;

        public static async Task<PluginCatalog> GetPluginCatalogAsync()
        {
            var url = "https://zenvelio.net/ymm4plugins.yml";
            var client = HttpClientFactory.Client;
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            // Unlike the summary and download requests, this one sets no User-Agent and buffers
            // the whole body.
            using var response = await client.SendAsync(request);
            response.EnsureSuccessStatusCode();
            var text = await response.Content.ReadAsStringAsync();
            // The converter is needed because the type field holds a comma-separated list of
            // labels, not an enum name.
            var deserializer = new DeserializerBuilder()
                .IgnoreUnmatchedProperties()
                .WithTypeConverter(new PluginTypeYamlConverter())
                .Build();
            return new PluginCatalog(deserializer.Deserialize<PluginCatalogItem[]>(text));
        }
    }
}
