/*
 * Reads and writes SubRip subtitles. Load scans the lines for time lines and turns each one into a
 * cue holding the text lines up to the next blank line. Save writes the cues back numbered from 1,
 * with CRLF line ends, in UTF-8 without a byte order mark.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace YukkuriMovieMaker.Commons;

/// <summary>One cue of a subtitle file.</summary>
public record SubtitleItem(string Text, TimeSpan Start, TimeSpan End) : ISubtitleItem;

/// <summary>
/// A SubRip (.srt) subtitle file: numbered cues "hh:mm:ss,fff --> hh:mm:ss,fff" followed by text
/// lines, separated by blank lines.
/// </summary>
public partial class SubtitleFile(IEnumerable<SubtitleItem> items) : ISubtitleFile<SubtitleItem>
{
    public static string[] Extensions => [".srt"];

    /// <summary>
    /// The items are copied into a list once, so a lazy sequence is enumerated only at
    /// construction.
    /// </summary>
    public IEnumerable<SubtitleItem> Items { get; } = items.ToList();

    /// <summary>The extensions of every subtitle format that <see cref="Load"/> reads.</summary>
    public static string[] GetExtensions() => Extensions;

    /// <summary>
    /// Accepts a comma or a dot before the fraction and any spacing around the arrow. Groups 1-4
    /// hold the start time and groups 5-8 the end time.
    /// </summary>
    [GeneratedRegex(@"(\d+):(\d+):(\d+)[,.](\d+)\s*-->\s*(\d+):(\d+):(\d+)[,.](\d+)")]
    private static partial Regex TimeLineRegex();

    public static SubtitleFile Load(string path)
    {
        var items = new List<SubtitleItem>();
        var lines = File.ReadAllLines(path);
        for (int i = 0; i < lines.Length; i++)
        {
            var m = TimeLineRegex().Match(lines[i]);
            // Cue numbers and any other lines that are not time lines are skipped here.
            if (!m.Success) continue;
            var start = ToTime(m, 1);
            var end = ToTime(m, 5);
            var text = new StringBuilder();
            // Stops at the first blank or whitespace-only line, or at the end of the file, and the
            // outer i++ then steps past that blank line. A time line with no text after it gives a
            // cue with empty text.
            for (i++; i < lines.Length && !string.IsNullOrWhiteSpace(lines[i]); i++)
            {
                if (text.Length > 0) text.Append('\n');
                text.Append(lines[i]);
            }
            items.Add(new SubtitleItem(text.ToString(), start, end));
        }
        return new SubtitleFile(items);
    }

    /// <summary>
    /// The fraction is padded or cut to three digits, so "5" gives 500 ms and "1234" gives 123 ms.
    /// </summary>
    static TimeSpan ToTime(Match m, int g) => new TimeSpan(0,
        int.Parse(m.Groups[g].Value, CultureInfo.InvariantCulture),
        int.Parse(m.Groups[g + 1].Value, CultureInfo.InvariantCulture),
        int.Parse(m.Groups[g + 2].Value, CultureInfo.InvariantCulture),
        int.Parse(m.Groups[g + 3].Value.PadRight(3, '0')[..3], CultureInfo.InvariantCulture));

    public void Save(string path)
    {
        var sb = new StringBuilder();
        var index = 1;
        foreach (var item in Items)
        {
            sb.Append(index++).Append("\r\n");
            sb.Append($"{Format(item.Start)} --> {Format(item.End)}\r\n");
            // Line ends become CRLF whether the text uses CRLF or LF, and the extra blank line
            // ends the cue.
            sb.Append(item.Text.Replace("\r\n", "\n").Replace("\n", "\r\n")).Append("\r\n\r\n");
        }
        File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
    }

    /// <summary>
    /// TotalHours keeps hours past 24, so 25 hours is written as 25 rather than wrapping to 01.
    /// </summary>
    static string Format(TimeSpan t) => $"{(int)t.TotalHours:00}:{t.Minutes:00}:{t.Seconds:00},{t.Milliseconds:000}";
}
