/*
 * One entry of the YAML plugin catalog, with camelCase keys mapped by YamlMember aliases. When a
 * key is absent, strings stay empty, Links stays an empty list and IsEnabled stays true.
 */
using YamlDotNet.Serialization;

namespace YukkuriMovieMaker.Plugin.Update
{
    public class PluginCatalogItem
    {
        [YamlMember(Alias = "name")]
        public string Name { get; set; } = string.Empty;
        [YamlMember(Alias = "url")]
        public string Url { get; set; } = string.Empty;
        /// <summary>
        /// Filled by PluginTypeYamlConverter, which can OR several types together into one value.
        /// </summary>
        [YamlMember(Alias = "type")]
        public PluginType Type { get; set; }
        [YamlMember(Alias = "author")]
        public string Author { get; set; } = string.Empty;
        [YamlMember(Alias = "authorUrl")]
        public string AuthorUrl { get; set; } = string.Empty;
        [YamlMember(Alias = "date")]
        public DateTime Date { get; set; }
        [YamlMember(Alias = "description")]
        public string Description { get; set; } = string.Empty;
        [YamlMember(Alias = "links")]
        public List<string> Links { get; set; } = new List<string>();
        [YamlMember(Alias = "isEnabled")]
        public bool IsEnabled { get; set; } = true;
    }
}
