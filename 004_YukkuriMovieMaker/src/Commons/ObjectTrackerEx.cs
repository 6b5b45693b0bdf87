/*
 * Builds a text report of native objects still tracked by SharpGen's ObjectTracker, with one entry
 * per live object followed by a count per type. On request it can strip entries whose class is a
 * Vortice type ending in Shadow, together with that type's count line.
 */
using System.Text.RegularExpressions;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Commons
{
    public partial class ObjectTrackerEx
    {
        /// <summary>
        /// Captures the class name of one report entry along with the stack-trace lines that follow
        /// it.
        /// </summary>
        [GeneratedRegex(
            @"\[?\d+\]: Active C\+\+ Object: \[0x[0-9A-Fa-f]+\] Class: \[(?<class>[^\]]+)\] Time \[[^\]]+\] Stack:\r\n((?:   at .+\r\n)+)",
            RegexOptions.Compiled)]
        private static partial Regex ActiveObjectEntryRegex();

        /// <summary>
        /// The served SharpGen.Runtime (2.4.2-beta) has no ReportActiveObjects; this builds the
        /// same report from FindActiveObjects: one entry per live object, then the count per type.
        /// </summary>
        static string ReportActiveObjects()
        {
            // Weak references whose target has been collected become null and are filtered out by
            // OfType, so only live CppObjects are listed.
            var objects = SharpGen.Runtime.Diagnostics.ObjectTracker.FindActiveObjects()
                .Select(x => x.TryGetTarget(out var o) ? o : null)
                .OfType<SharpGen.Runtime.CppObject>()
                .ToList();
            var text = new System.Text.StringBuilder();
            foreach (var (o, i) in objects.Select((o, i) => (o, i)))
                text.Append($"[{i}]: Active C++ Object: [0x{o.NativePointer:X}] Class: [{o.GetType().FullName}] Time [] Stack:\r\n");
            text.Append("Count per Type:\r\n");
            // The counts group by short type name, while the entries print the full name.
            foreach (var g in objects.GroupBy(x => x.GetType().Name))
                text.Append($"{g.Key} : {g.Count()}\r\n");
            return text.ToString();
        }

        /// <summary>
        /// When ignoreKnownBenign is false, the report is returned unchanged.
        /// </summary>
        public static string ReportActiveObjects(bool ignoreKnownBenign)
        {
            var report = ReportActiveObjects();
            if (ignoreKnownBenign)
            {
                foreach (Match m in ActiveObjectEntryRegex().Matches(report))
                {
                    var cls = m.Groups["class"].Value;
                    // The last dotted segment matches the short names used in the count lines.
                    var shortName = cls.Split('.').Last();

                    if (cls.StartsWith("Vortice.")
                        && cls.EndsWith("Shadow")
                        && shortName != "Shadow")
                    {
                        // Removes every identical occurrence of this entry's text.
                        report = report.Replace(m.Value, String.Empty);

                        // "Count per Type" 行から対応する型の計上を削除
                        // 例: "D2D1_ARC_SEGMENTShadow : 129" を取り除く
                        report = Regex.Replace(
                            report,
                            @"(?<=Count per Type:\r\n(.*?\r\n)*)" + shortName + @" : \d+\r\n",
                            String.Empty
                        );
                    }
                }
            }
            return report;
        }
    }
}
