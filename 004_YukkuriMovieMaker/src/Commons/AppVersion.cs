using System;
using System.Diagnostics;
using System.Reflection;

namespace YukkuriMovieMaker.Commons
{
    public static class AppVersion
    {
        public static Version Current { get; }

        static AppVersion()
        {
            Current = GetVersionFromProcessFileVersionInfo()
                      ?? GetVersionFromFileVersionAttribute()
                      ?? new Version(0, 0, 0, 0);
        }

        private static Version? GetVersionFromProcessFileVersionInfo()
        {
            // Any exception while reading the process module is swallowed, so the next source is
            // tried instead.
            try
            {
                var fileVersion = Process.GetCurrentProcess()
                    .MainModule?.FileVersionInfo?.FileVersion;

                if (Version.TryParse(fileVersion, out var v))
                    return v;
            }
            catch
            {
            }

            return null;
        }

        private static Version? GetVersionFromFileVersionAttribute()
        {
            var asm = Assembly.GetEntryAssembly();
            if (asm is null)
                return null;

            if (Attribute.GetCustomAttribute(asm, typeof(AssemblyFileVersionAttribute))
                    is AssemblyFileVersionAttribute attr)
            {
                return Version.TryParse(attr.Version, out var v) ? v : null;
            }

            return null;
        }
    }
}
