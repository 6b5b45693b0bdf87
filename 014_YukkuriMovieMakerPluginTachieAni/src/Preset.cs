/*
 * Represents a named face preset stored as an ini-style section: a [name] header followed by
 * part=file lines. Parse rebuilds full paths by joining the tachie directory, the part's folder
 * and the file name. Write stores only file names, so for files inside those part folders a preset
 * written and then parsed against the same directory gets the same paths back. The constructor
 * copies the face into a fresh ParameterBase, so the preset never shares its parameter with the
 * caller.
 */
using System.IO;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    internal class Preset
    {
        public string Name { get; }
        public ParameterBase Parameter { get; } = new ParameterBase();

        /// <summary>
        /// A null parameter leaves every slot empty.
        /// </summary>
        public Preset(string name, ParameterBase? parameter)
        {
            Name = name;
            if (parameter != null)
            {
                Parameter.CopyFaceFrom(parameter);
            }
        }

        public static Preset? Parse(string tachieDir, string? section)
        {
            if (section == null) return null;

            var param = new ParameterBase();

            // Splits on CRLF only. A section using bare LF line endings arrives as one line.
            var lines = section.Split("\r\n");

            // The first line is the header. For example, "[smile]" gives "smile"; every leading
            // '[' and trailing ']' is trimmed.
            var name = lines[0].TrimStart('[').TrimEnd(']');

            // The header line contains no '=', so it is skipped by the length check below.
            foreach (var line in lines)
            {
#pragma warning disable CS8602 // null 参照の可能性があるものの逆参照です。
                var row = line.Split(";", StringSplitOptions.None)[0].Split("=", StringSplitOptions.None);
#pragma warning restore CS8602 // null 参照の可能性があるものの逆参照です。

                // For a line with more than one '=', only the text between the first and the
                // second '=' is used as the value.
                if (row.Length < 2) continue;

                var key = row[0];
                var val = row[1];

                // An empty value leaves the slot null, the same as an absent key.
                if (string.IsNullOrEmpty(val)) continue;

                switch (key)
                {
                    case "眉":
                        param.Eyebrow = Path.Combine(tachieDir, "眉", val);
                        break;
                    case "目":
                        param.Eye = Path.Combine(tachieDir, "目", val);
                        break;
                    case "口":
                        param.Mouth = Path.Combine(tachieDir, "口", val);
                        break;
                    case "髪":
                        param.Hair = Path.Combine(tachieDir, "髪", val);
                        break;
                    case "顔色":
                        param.Complexion = Path.Combine(tachieDir, "顔色", val);
                        break;
                    case "体":
                        param.Body = Path.Combine(tachieDir, "体", val);
                        break;
                    // The numbered back keys, and the numbered other keys below, all resolve into
                    // one shared folder per category.
                    case "後1":
                        param.Back1 = Path.Combine(tachieDir, "後", val);
                        break;
                    case "後2":
                        param.Back2 = Path.Combine(tachieDir, "後", val);
                        break;
                    case "後3":
                        param.Back3 = Path.Combine(tachieDir, "後", val);
                        break;
                    case "他1":
                        param.Etc1 = Path.Combine(tachieDir, "他", val);
                        break;
                    case "他2":
                        param.Etc2 = Path.Combine(tachieDir, "他", val);
                        break;
                    case "他3":
                        param.Etc3 = Path.Combine(tachieDir, "他", val);
                        break;
                }
            }

            return new Preset(name, param);
        }

        /// <summary>
        /// Slots are written in a fixed order, and empty slots are omitted.
        /// </summary>
        public void Write(StreamWriter writer)
        {
            writer.WriteLine("[" + Name + "]");
            WriteParam(writer, "眉", Parameter.Eyebrow);
            WriteParam(writer, "目", Parameter.Eye);
            WriteParam(writer, "口", Parameter.Mouth);
            WriteParam(writer, "髪", Parameter.Hair);
            WriteParam(writer, "顔色", Parameter.Complexion);
            WriteParam(writer, "体", Parameter.Body);
            WriteParam(writer, "後1", Parameter.Back1);
            WriteParam(writer, "後2", Parameter.Back2);
            WriteParam(writer, "後3", Parameter.Back3);
            WriteParam(writer, "他1", Parameter.Etc1);
            WriteParam(writer, "他2", Parameter.Etc2);
            WriteParam(writer, "他3", Parameter.Etc3);
            // A blank line ends the section.
            writer.WriteLine();
        }

        /// <summary>
        /// Writes only the file name. For example, C:\t\目\a.png is written as "目=a.png". A path
        /// ending in a separator has an empty file name and is skipped.
        /// </summary>
        private static void WriteParam(StreamWriter writer, string name, string? path)
        {
            if (string.IsNullOrWhiteSpace(path)) return;

            var file = Path.GetFileName(path);

            if (string.IsNullOrWhiteSpace(file)) return;

            writer.WriteLine(name + "=" + file);
        }
    }
}
