namespace YukkuriMovieMaker.Plugin.Effects
{
    /// <summary>
    /// Marks a video effect type: its name, categories and search keywords, looked up in
    /// <see cref="ResourceType"/> when one is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class VideoEffectAttribute(string name, string[] categories, string[] keywords, bool isAviUtlSupported = true, bool isEffectItemSupported = true) : Attribute
    {
        public string Name { get; } = name;
        public string[] Categories { get; } = categories;
        public string[] Keywords { get; } = keywords;
        public bool IsAviUtlSupported { get; set; } = isAviUtlSupported;
        public bool IsEffectItemSupported { get; set; } = isEffectItemSupported;
        public Type? ResourceType { get; set; }

        public string GetName() => EffectAttributeText.Resolve(ResourceType, Name);
        public string[] GetCategories() => Categories.Select(x => EffectAttributeText.Resolve(ResourceType, x)).ToArray();
    }

    /// <summary>
    /// Marks an audio effect type: its name, categories and search keywords, looked up in
    /// <see cref="ResourceType"/> when one is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AudioEffectAttribute(string name, string[] categories, string[] keywords, bool isEffectItemSupported = true) : Attribute
    {
        public string Name { get; } = name;
        public string[] Categories { get; } = categories;
        public string[] Keywords { get; } = keywords;
        public bool IsEffectItemSupported { get; set; } = isEffectItemSupported;
        public bool IsAviUtlSupported { get; set; } = true;
        public Type? ResourceType { get; set; }

        public string GetName() => EffectAttributeText.Resolve(ResourceType, Name);
        public string[] GetCategories() => Categories.Select(x => EffectAttributeText.Resolve(ResourceType, x)).ToArray();
    }

    static class EffectAttributeText
    {
        const string KeyPrefix = "YMM4Key_";

        /// <summary>A key names a static string property of the resource type ("YMM4Key_" names one of the SDK's texts); anything else is shown as written.</summary>
        public static string Resolve(Type? resourceType, string key)
        {
            var type = resourceType;
            if (key.StartsWith(KeyPrefix, StringComparison.Ordinal))
            {
                key = key[KeyPrefix.Length..];
                type = typeof(Resources.Localization.Texts);
            }
            var prop = type?.GetProperty(key, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            return prop?.GetValue(null) as string ?? key;
        }
    }
}
