/*
 * Holds the blend, opacity and placeon settings of one part, read from an ini file that sits
 * beside the part's file and shares its base name. SetPartsPath derives that ini path and reloads
 * only when the path changes. Load resets everything to defaults, then reads shift-jis key=value
 * lines. Save writes back only the keys that differ from their defaults, or deletes the ini when
 * every key is at its default.
 */
using System.IO;
using System.Text;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    internal class LayerConfig
    {
        string? partsPath = null;
        /// <summary>
        /// Derived ini path. Null means no part is set, so the next non-empty path is sure to
        /// trigger a Load.
        /// </summary>
        string? iniPath = null;

        /// <summary>
        /// A percentage where 100 means fully opaque. Layer divides it by 100 before applying it.
        /// </summary>
        public double opacity { get; set; } = 100;
        public int blend { get; set; } = 0;
        public string? placeon { get; set; } = null;

        /// <summary>
        /// Defaults match the values Reset restores. Blank or whitespace placeon also counts as
        /// default.
        /// </summary>
        private bool IsDefault()
        {
            return blend == 0 && opacity == 100 && string.IsNullOrWhiteSpace(placeon);
        }

        private void Reset()
        {
            blend = 0;
            opacity = 100;
            placeon = null;
        }

        public void SetPartsPath(string? filePath)
        {
            partsPath = filePath;

            if (!string.IsNullOrWhiteSpace(partsPath))
            {
                // Example: a part path of C:\t\目\a.png gives C:\t\目\a.ini.
                string iniPath = Path.Combine(Path.GetDirectoryName(partsPath)!, Path.GetFileNameWithoutExtension(partsPath) + ".ini");

                // Calling again with a file that maps to the same ini does not reread it, so
                // values set in memory since then are kept.
                if (this.iniPath != iniPath)
                {
                    this.iniPath = iniPath;

                    Load();
                }
            }
            else
            {
                // This assigns the field, not the local declared in the other branch.
                iniPath = null;
                Reset();
            }
        }

        public void Save()
        {
            // An all-default configuration is stored as the absence of the ini file, not as an
            // empty file.
            if(IsDefault())
            {
                if (File.Exists(iniPath))
                {
                    File.Delete(iniPath);
                }

                return;
            }

            // Shift-jis is only available on .NET after the code-pages provider is registered.
            // Registering it again is harmless.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // FileMode.Create truncates any existing ini, so keys that are now at their default
            // disappear.
            using var iniStream = new FileStream(iniPath!, FileMode.Create);
            using var iniWriter = new StreamWriter(iniStream, Encoding.GetEncoding("shift-jis"));

            if (blend != 0)
            {
                iniWriter.WriteLine($"{"blend"}={blend}");
            }

            if (opacity != 100)
            {
                // The number is formatted with the current culture, the same culture Load parses
                // with.
                iniWriter.WriteLine($"{"opacity"}={opacity}");
            }

            if (!string.IsNullOrWhiteSpace(placeon))
            {
                iniWriter.WriteLine("placeon" + "=" + placeon);
            }
        }

        public void Load()
        {
            // Every setting starts from default, so a key absent from this part's ini carries
            // nothing over from the previous part.
            Reset();
            if (File.Exists(iniPath))
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                using var iniStream = new FileStream(iniPath, FileMode.Open, FileAccess.Read);
                using var iniReader = new StreamReader(iniStream, Encoding.GetEncoding("shift-jis"));

                while (!iniReader.EndOfStream)
                {
#pragma warning disable CS8602 // null 参照の可能性があるものの逆参照です。
                    // Text after the first ';' is dropped as a comment. For example, "blend=1;x"
                    // becomes "blend=1".
                    var line = iniReader.ReadLine().Split(";", StringSplitOptions.None)[0];
#pragma warning restore CS8602 // null 参照の可能性があるものの逆参照です。
                    var row = line.Split("=", StringSplitOptions.None);
                    // A line is skipped if it has no '=' or more than one. Keys must match
                    // exactly, including case and surrounding spaces, and unknown keys are
                    // ignored.
                    if (row.Length == 2)
                    {
                        var key = row[0];
                        var val = row[1];

                        switch (key)
                        {
                            case "blend":
                                if (int.TryParse(val, out int intValue))
                                {
                                    blend = intValue;
                                }
                                break;
                            case "opacity":
                                // Parses with the current culture; an unparsable value leaves the
                                // default in place.
                                if (double.TryParse(val, out double doubleValue))
                                {
                                    opacity = doubleValue;
                                }
                                break;
                            case "placeon":
                                // Stored verbatim, including any spaces.
                                placeon = val;
                                break;
                        }
                    }
                }
            }
        }

        public static class PlaceOnValues
        {
            public const string Hair = "hair";
            public const string Body = "body";
            public const string Face = "face";
        }
    }
}
