/*
 * Parses and orders plugin version strings made of a System.Version plus an optional pre-release
 * suffix. TryParse drops build metadata after '+' and splits off the suffix at the first '-', and
 * FromAssemblyInformationalVersion applies it to an assembly's informational version. CompareTo
 * orders by the numeric version first and then by the suffix. A version with no suffix ranks above
 * any pre-release of the same number.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Reflection;

namespace YukkuriMovieMaker.Plugin.Update
{
    public class PluginVersion : IComparable<PluginVersion>
    {
        public PluginVersion(Version version, string suffix)
        {
            Version = version;
            Suffix = suffix;
        }

        public Version Version { get; set; }

        public string Suffix { get; set; }

        /// <summary>
        /// Reads the informational version of the assembly that defines the type. A missing
        /// attribute or an unparsable value throws instead of returning a default.
        /// </summary>
        public static PluginVersion FromAssemblyInformationalVersion(Type type)
        {
            var attributes = type.Assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
            if (attributes.Length == 0)
            {
                throw new InvalidOperationException("AssemblyInformationalVersionAttributeが見つかりません。");
            }
            string informationalVersion = ((AssemblyInformationalVersionAttribute)attributes[0]).InformationalVersion;
            if (!TryParse(informationalVersion, out var version))
            {
                throw new InvalidOperationException("AssemblyInformationalVersionAttributeの値が不正です: " + informationalVersion);
            }
            return version;
        }

        public static bool TryParse(string text, [NotNullWhen(true)] out PluginVersion? version)
        {
            version = null;
            if (string.IsNullOrWhiteSpace(text)) return false;
            // Build metadata is dropped, so "1.2.3-beta.2+abc" becomes "1.2.3-beta.2", which
            // splits into version 1.2.3 and suffix beta.2.
            text = text.Split('+')[0];
            var parts = text.Split('-', 2);
            // System.Version needs two to four numeric parts, so "1" alone fails.
            if (!Version.TryParse(parts[0], out var ver)) return false;
            var suffix = parts.Length > 1 ? parts[1] : string.Empty;
            version = new PluginVersion(ver, suffix);
            return true;
        }

        public int CompareTo(PluginVersion? other)
        {
            if (other is null) return 1;
            // Version.CompareTo treats missing components as lower, so 1.0 sorts before 1.0.0.
            int versionComparison = Version.CompareTo(other.Version);
            if (versionComparison != 0) return versionComparison;
            var parts1 = Suffix.Split('.', StringSplitOptions.RemoveEmptyEntries);
            var parts2 = other.Suffix.Split('.', StringSplitOptions.RemoveEmptyEntries);
            // An empty suffix counts as the final release and sorts higher: 1.0 against 1.0-beta
            // returns 1, and two empty suffixes return 0.
            if (parts1.Length == 0 || parts2.Length == 0) return parts2.Length.CompareTo(parts1.Length);
            int minLength = Math.Min(parts1.Length, parts2.Length);
            for (int i = 0; i < minLength; i++)
            {
                var p1 = parts1[i];
                var p2 = parts2[i];
                // Numeric identifiers compare as numbers and rank below text ones, so beta.2 <
                // beta.10 and 1 < alpha.
                bool isNum1 = int.TryParse(p1, out var n1);
                bool isNum2 = int.TryParse(p2, out var n2);
                if (isNum1 && isNum2)
                {
                    versionComparison = n1.CompareTo(n2);
                    if (versionComparison != 0) return versionComparison;
                }
                else
                {
                    if (isNum1) return -1;
                    if (isNum2) return 1;
                    // Ordinal comparison puts uppercase identifiers before lowercase ones.
                    versionComparison = string.Compare(p1, p2, StringComparison.Ordinal);
                    if (versionComparison != 0) return versionComparison;
                }
            }
            // When all shared identifiers are equal the longer suffix wins, so beta.1 > beta.
            return parts1.Length.CompareTo(parts2.Length);
        }
    }
}
