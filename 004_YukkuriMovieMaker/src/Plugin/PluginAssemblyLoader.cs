/*
 * Loads the bundled assemblies from the app directory, then every DLL under the user plugin
 * directory, once, when the class is first initialized. A file that fails to load is logged and
 * skipped, so one bad file does not stop the rest. The surviving assemblies are kept as a fixed
 * list behind Assemblies.
 */
using System.IO;
using System.Reflection;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin
{
    public static class PluginAssemblyLoader
    {
        /// <summary>
        /// Resolved against the app directory and loaded before any user plugin files.
        /// </summary>
        static readonly string[] defaultAssemblies =
        [
            "YukkuriMovieMaker.dll",
            "YukkuriMovieMaker.Settings.dll",
            "YukkuriMovieMaker.Controls.dll",
            "YukkuriMovieMaker.Plugin.dll",
            "YukkuriMovieMaker.Plugin.Community.dll",
            "YukkuriMovieMaker.Plugin.FileSource.Mp3.dll",
            "YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.dll",
            "YukkuriMovieMaker.Plugin.FileSource.FFmpeg.dll",
            "YukkuriMovieMaker.Plugin.FileSource.WIC.dll",
            "YukkuriMovieMaker.Plugin.FileSource.DirectShow.dll",
            "YukkuriMovieMaker.Plugin.FileSource.Psd.dll",
            "YukkuriMovieMaker.Plugin.FileSource.Svg.dll",
            "YukkuriMovieMaker.Plugin.FileWriter.PngWav.dll",
            "YukkuriMovieMaker.Plugin.Tachie.SimpleTachie.dll",
            "YukkuriMovieMaker.Plugin.Tachie.AnimationTachie.dll",
            "YukkuriMovieMaker.Plugin.Tachie.Psd.dll",
            "YukkuriMovieMaker.Plugin.TextCompletion.OpenAI.dll"
        ];

        /// <summary>
        /// Materialized as a list, so later enumerations reuse the loaded assemblies instead of
        /// calling LoadFrom again.
        /// </summary>
        public static IEnumerable<Assembly> Assemblies { get; } = LoadAssemblies();

        private static List<Assembly> LoadAssemblies()
        {
            return GetDefaultAssemblyFiles()
                .Concat(GetUserPluginFiles())
                .Select(file =>
                {
                    try
                    {
                        return Assembly.LoadFrom(file);
                    }
                    catch (Exception ex)
                    {
                        // Returning null lets OfType drop this entry from the result.
                        Log.Default.Write("Failed to load assembly: " + file, ex);
                        return null;
                    }
                })
                .OfType<Assembly>()
                .ToList();
        }

        private static IEnumerable<string> GetDefaultAssemblyFiles()
        {
            return defaultAssemblies.Select(name => Path.Combine(AppDirectories.AppDirectory, name));
        }

        private static string[] GetUserPluginFiles()
        {
            var userPluginPath = AppDirectories.PluginDirectory;
            // Includes subfolders, so plugins kept in their own folders are found; a missing
            // directory yields no files rather than an exception.
            return Directory.Exists(userPluginPath) ? Directory.GetFiles(userPluginPath, "*.dll", SearchOption.AllDirectories) : Array.Empty<string>();
        }
    }
}
