using System.Globalization;
using System.Resources;

namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : Plugin.ILocalizePlugin, Plugin.IPlugin
    {
        const string resourceName = "YukkuriMovieMaker.Resources.Localization.Texts";

        /// <summary>
        /// Null when the assembly carries no text resources, so every key reads as itself.
        /// </summary>
        static readonly ResourceManager? resourceManager =
            typeof(Texts).Assembly.GetManifestResourceInfo(resourceName + ".resources") is null ? null : new(resourceName, typeof(Texts).Assembly);
        static CultureInfo? culture;

        /// <summary>
        /// Name of the culture set by <see cref="SetCulture"/>, or null if none was set.
        /// </summary>
        public static string? CurrentCulture => culture?.Name;

        public string Name => typeof(Texts).Assembly.GetName().Name ?? nameof(Texts);

        public void SetCulture(CultureInfo cultureInfo)
        {
            culture = cultureInfo;
        }

        /// <summary>
        /// Returns the text for the key in the current culture, or the key itself when no text is found.
        /// </summary>
        static string GetString(string key)
        {
            return resourceManager?.GetString(key, culture) ?? key;
        }
    }
}
