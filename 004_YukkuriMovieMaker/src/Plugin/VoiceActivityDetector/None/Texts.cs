using System.Resources;

namespace YukkuriMovieMaker.Plugin.Transcription.VAD.None
{
    /// <summary>
    /// Texts of the built-in "no voice detection" detector, read where its plug-in looks for them;
    /// a key without a text reads as itself.
    /// </summary>
    public class Texts
    {
        const string resourceName = "YukkuriMovieMaker.Plugin.Transcription.VAD.None.Texts";

        static readonly ResourceManager? resourceManager =
            typeof(Texts).Assembly.GetManifestResourceInfo(resourceName + ".resources") is null ? null : new(resourceName, typeof(Texts).Assembly);

        static string GetString(string key) => resourceManager?.GetString(key) ?? key;

        public static string None => GetString(nameof(None));
    }
}
