using System.Globalization;
using System.Resources;

namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : Plugin.ILocalizePlugin, Plugin.IPlugin
    {
        static readonly ResourceManager resourceManager = new("YukkuriMovieMaker.Resources.Localization.Texts", typeof(Texts).Assembly);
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
            try
            {
                return resourceManager.GetString(key, culture) ?? key;
            }
            catch (MissingManifestResourceException)
            {
                return key;
            }
        }
    }
}
