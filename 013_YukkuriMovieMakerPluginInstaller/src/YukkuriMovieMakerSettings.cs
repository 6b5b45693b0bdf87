/*
 * Reads the Language value from the newest versioned settings folder of YukkuriMovieMaker and
 * keeps "JaJp" when that value cannot be read.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace YukkuriMovieMaker.Plugin.Installer
{
    internal class YukkuriMovieMakerSettings
    {
        public string Language { get; set; } = "JaJp";

        public YukkuriMovieMakerSettings()
        {
            try
            {
                // Subfolders of user\setting whose names parse as a Version are ordered by version
                // and the highest is used; names that do not parse are ignored.
                var latestSettingsPath =
                    Directory.GetDirectories(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!, "..\\..\\..\\user\\setting\\"))
                    .Select(x => new VersionPath(x))
                    .Where(x => x.HasVersion)
                    .OrderByDescending(x => x.Version)
                    .Select(x => x.Path)
                .FirstOrDefault();
                if (latestSettingsPath is null)
                {
                    return;
                }

                var json = JObject.Parse(File.ReadAllText(Path.Combine(latestSettingsPath, "YukkuriMovieMaker.Settings.YMMSettings.json")));

                // Any failure, such as a missing folder, file or key, is swallowed by the catch
                // below and leaves Language at its default.
                Language = json["Language"]!.Value<string>()!;
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Pairs a settings folder with the Version parsed from the last segment of its path; when
    /// parsing fails, HasVersion is false and Version is left null.
    /// </summary>
    internal class VersionPath
    {
        public string Path { get; set; }
        public bool HasVersion { get; set; }
        public Version Version { get; set; }

        public VersionPath(string path)
        {
            Path = path;
            HasVersion = Version.TryParse(System.IO.Path.GetFileName(path), out var version);
            Version = version!;
        }
    }
}
