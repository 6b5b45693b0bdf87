using System.Collections.ObjectModel;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// One line of a scenario: who speaks, and what. A line without a speaker has an empty Character.
    /// </summary>
    internal class ScenarioLineViewModel : Bindable
    {
        string character = string.Empty;
        public string Character { get => character; set => Set(ref character, value); }

        string serif = string.Empty;
        public string Serif { get => serif; set => Set(ref serif, value); }
    }

    /// <summary>
    /// The scenario editor's tool pane: a list of speaker/line pairs read from and written to a
    /// scenario file (.csv comma separated, .tsv tab separated, .txt one line per row without
    /// speaker). Fields may be wrapped in double quotation marks; inside them "" is one mark and
    /// line breaks belong to the field.
    /// </summary>
    internal class ScenarioEditorViewModel : Bindable
    {
        public ObservableCollection<ScenarioLineViewModel> Lines { get; } = [];

        string? filePath;
        public string? FilePath { get => filePath; private set => Set(ref filePath, value); }

        string? errorMessage;
        public string? ErrorMessage { get => errorMessage; private set => Set(ref errorMessage, value); }

        public void Open(string path)
        {
            string text;
            try
            {
                text = File.ReadAllText(path);
            }
            catch (IOException)
            {
                ErrorMessage = Texts.ScenarioFileUsedByAnotherProcessMessage;
                return;
            }
            catch (Exception)
            {
                ErrorMessage = Texts.ScenarioFileOpenFailedMessage;
                return;
            }
            try
            {
                var rows = Parse(text, GetSeparator(path));
                Lines.Clear();
                foreach (var (character, serif) in rows)
                    Lines.Add(new ScenarioLineViewModel { Character = character, Serif = serif });
                FilePath = path;
                ErrorMessage = null;
            }
            catch (FormatException e)
            {
                ErrorMessage = e.Message;
            }
        }

        public void Save(string path)
        {
            try
            {
                File.WriteAllText(path, Format(Lines.Select(x => (x.Character, x.Serif)), GetSeparator(path)), new UTF8Encoding(true));
                FilePath = path;
                ErrorMessage = null;
            }
            catch (UnauthorizedAccessException)
            {
                ErrorMessage = Texts.ScenarioFileSaveFailedUnauthorizedAccess;
            }
            catch (IOException)
            {
                ErrorMessage = Texts.ScenarioFileSaveFailedUsedByAnotherProcess;
            }
        }

        /// <summary>
        /// ',' for .csv, '\t' for .tsv, null (one field per line) for anything else.
        /// </summary>
        public static char? GetSeparator(string path) => Path.GetExtension(path).ToLowerInvariant() switch
        {
            ".csv" => ',',
            ".tsv" => '\t',
            _ => null,
        };

        /// <summary>
        /// Reads the rows of a scenario text. A row of one field is a line without speaker; two
        /// fields are speaker and line; more are bad data. Empty rows are skipped.
        /// </summary>
        public static List<(string Character, string Serif)> Parse(string text, char? separator)
        {
            var result = new List<(string, string)>();
            var fields = new List<string>();
            var field = new StringBuilder();
            var lineNumber = 1;
            var i = 0;
            var atFieldStart = true;

            void EndRow()
            {
                fields.Add(field.ToString());
                field.Clear();
                if (fields.Count > 2)
                    throw new FormatException($"{Texts.ScenarioFileBadDataMessage} ({lineNumber})");
                if (fields.Count == 2)
                    result.Add((fields[0], fields[1]));
                else if (fields[0].Length > 0)
                    result.Add((string.Empty, fields[0]));
                fields.Clear();
                atFieldStart = true;
            }

            while (i < text.Length)
            {
                var c = text[i];
                if (atFieldStart && c == '"' && separator is not null)
                {
                    // quoted field: up to the closing mark; "" stands for one mark
                    var start = lineNumber;
                    i++;
                    while (true)
                    {
                        if (i >= text.Length)
                            throw new FormatException($"{Texts.ScenarioFileDoubleQuotationNotClosedMessage} ({start})");
                        if (text[i] == '"')
                        {
                            if (i + 1 < text.Length && text[i + 1] == '"')
                            {
                                field.Append('"');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        if (text[i] == '\n')
                            lineNumber++;
                        field.Append(text[i]);
                        i++;
                    }
                    if (i < text.Length && text[i] != separator && text[i] != '\r' && text[i] != '\n')
                        throw new FormatException($"{Texts.ScenarioFileDoubleQuotationNotEscapedMessage} ({lineNumber})");
                    atFieldStart = false;
                    continue;
                }
                atFieldStart = false;
                if (c == separator)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                    atFieldStart = true;
                    i++;
                }
                else if (c == '\r' || c == '\n')
                {
                    EndRow();
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    i++;
                    lineNumber++;
                }
                else if (c == '"' && separator is not null)
                {
                    throw new FormatException($"{Texts.ScenarioFileDoubleQuotationNotEscapedMessage} ({lineNumber})");
                }
                else
                {
                    field.Append(c);
                    i++;
                }
            }
            if (!atFieldStart || fields.Count > 0 || field.Length > 0)
                EndRow();
            return result;
        }

        /// <summary>
        /// Writes rows back in the form Parse reads; a field holding the separator, a mark or a
        /// line break is wrapped in marks.
        /// </summary>
        public static string Format(IEnumerable<(string Character, string Serif)> rows, char? separator)
        {
            var sb = new StringBuilder();
            foreach (var (character, serif) in rows)
            {
                if (separator is char sep)
                    sb.Append(Quote(character, sep)).Append(sep).Append(Quote(serif, sep));
                else
                    sb.Append(serif.Replace("\r\n", " ").Replace('\n', ' '));
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        static string Quote(string value, char separator)
        {
            if (value.IndexOfAny([separator, '"', '\r', '\n']) < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
