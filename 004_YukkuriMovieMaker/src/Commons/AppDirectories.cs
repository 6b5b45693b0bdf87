/*
 * Works out, once, in the static constructor, where the program and its user data live. If the
 * executable's folder can be written to, user data goes in a "user" folder beside it; otherwise it
 * goes under LocalApplicationData. On a portable run without that folder, the installed data is
 * copied over. The other folders derive from these two roots, and the temporary folder is keyed by
 * a hash of the settings path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace YukkuriMovieMaker.Commons
{
    public static class AppDirectories
    {
        public static bool IsPortable { get; }

        public static string AppPath { get; }

        public static string AppDirectory { get; }

        public static string UserDirectory { get; }

        public static string PluginDirectory { get; }

        public static string BackupDirectory { get; }

        public static string LogDirectory { get; }

        public static string SettingDirectory { get; }

        public static string TemporaryDirectory { get; }

        public static string ResourceDirectory { get; }

        public static string UserResourceDirectory { get; }

        public static string Desktop => Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        public static string Documents => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        static AppDirectories()
        {
            // Falls back step by step: the process path, then the main module file, then an
            // assumed file name in the current directory.
            AppPath = Environment.ProcessPath
                ?? Process.GetCurrentProcess().MainModule?.FileName
                ?? Path.Combine(Environment.CurrentDirectory, "YukkuriMovieMaker.exe");

            AppDirectory = Path.GetDirectoryName(AppPath) ?? Environment.CurrentDirectory;

            // Write access to the executable's folder is the only test for portable mode.
            IsPortable = DirectoryAccess.CanWrite(AppDirectory);

            var portableUserDirectory = Path.Combine(AppDirectory, "user");
            var installedUserDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "YukkuriMovieMaker", "v4");

            UserDirectory = IsPortable ? portableUserDirectory : installedUserDirectory;

            // Copying runs only when the portable user folder does not exist yet, so existing
            // portable data is never overwritten.
            if (IsPortable && !Directory.Exists(portableUserDirectory) && Directory.Exists(installedUserDirectory))
            {
                foreach (var f in Directory.GetFiles(installedUserDirectory, "*", SearchOption.AllDirectories))
                {
                    // Strips the installed root and any leading backslash to get a relative path,
                    // e.g. root\setting\a.json becomes setting\a.json.
                    var relativePath = f[installedUserDirectory.Length..].TrimStart('\\');
                    var inf = Path.Combine(installedUserDirectory, relativePath);
                    var outf = Path.Combine(portableUserDirectory, relativePath);

                    var outDirectory = Path.GetDirectoryName(outf);
                    if (!string.IsNullOrEmpty(outDirectory) && !Directory.Exists(outDirectory))
                    {
                        Directory.CreateDirectory(outDirectory);
                    }

                    File.Copy(inf, outf);
                }
            }
            PluginDirectory = Path.Combine(UserDirectory, "plugin");
            BackupDirectory = Path.Combine(UserDirectory, "backup");
            LogDirectory = Path.Combine(UserDirectory, "log");
            SettingDirectory = Path.Combine(UserDirectory, "setting");
            ResourceDirectory = Path.Combine(AppDirectory, "Resources");
            UserResourceDirectory = Path.Combine(UserDirectory, "resources");
            // SettingDirectory must already be set here, because the hash is computed from it.
            TemporaryDirectory = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "YukkuriMovieMaker",
                "v4",
                "temp",
                ComputeSettingsDirectoryHash());
        }

        /// <summary>
        /// Returns the MD5 of the UTF-8 settings path as 32 lowercase hex characters, so each
        /// settings location gets its own temp subfolder.
        /// </summary>
        public static string ComputeSettingsDirectoryHash()
        {
            return string.Concat(
                MD5.HashData(Encoding.UTF8.GetBytes(SettingDirectory))
                    .Select(b => $"{b:x2}"));
        }
    }
}
