using System.IO;
using System.Text;

namespace YukkuriMovieMaker.Exo
{
    /// <summary>One caption of a <see cref="SubFile"/>.</summary>
    public record SubItem(TimeSpan Start, TimeSpan End, string Text);

    /// <summary>
    /// A SubViewer 2.0 (.sub) caption file: a header, then per caption a line
    /// "hh:mm:ss.cc,hh:mm:ss.cc" and its text with line breaks written as [br], then a blank line.
    /// </summary>
    public class SubFile
    {
        public List<SubItem> Items { get; } = [];

        public void Save(string file)
        {
            var sb = new StringBuilder();
            sb.Append("[INFORMATION]\r\n[END INFORMATION]\r\n[SUBTITLE]\r\n[COLF]&HFFFFFF,[STYLE]no,[SIZE]18,[FONT]Arial\r\n");
            foreach (var item in Items)
            {
                sb.Append($"{Format(item.Start)},{Format(item.End)}\r\n");
                sb.Append(item.Text.Replace("\r\n", "\n").Replace("\n", "[br]")).Append("\r\n\r\n");
            }
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
        }

        static string Format(TimeSpan t) => $"{(int)t.TotalHours:00}:{t.Minutes:00}:{t.Seconds:00}.{t.Milliseconds / 10:00}";
    }
}
