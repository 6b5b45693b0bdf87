using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player;
using YukkuriMovieMaker.Plugin.TextCompletion;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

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
    /// The scenario editor's lines, file and unsaved flag. The pane drops its view model when it is
    /// deselected and makes a new one when it is selected again; each one made by the pane works on
    /// Default, so unsaved lines stay.
    /// </summary>
    internal class ScenarioEditorState
    {
        public static ScenarioEditorState Default { get; } = new();

        public ObservableCollection<ScenarioLineViewModel> Lines { get; } = [];
        public string? FilePath { get; set; }

        /// <summary>
        /// Lines added, removed or edited since the file was opened or saved.
        /// </summary>
        public bool IsModified { get; set; }

        public ScenarioEditorState()
        {
            Lines.CollectionChanged += (_, e) =>
            {
                foreach (var line in e.NewItems?.OfType<ScenarioLineViewModel>() ?? [])
                    line.PropertyChanged += (_, _) => IsModified = true;
                IsModified = true;
            };
        }
    }

    /// <summary>
    /// The scenario editor's tool pane: a list of speaker/line pairs read from and written to a
    /// scenario file (.csv comma separated, .tsv tab separated, .txt one line per row without
    /// speaker). Fields may be wrapped in double quotation marks; inside them "" is one mark and
    /// line breaks belong to the field.
    /// </summary>
    internal class ScenarioEditorViewModel : Bindable
    {
        readonly ScenarioEditorState state;

        public ObservableCollection<ScenarioLineViewModel> Lines => state.Lines;

        public string? FilePath { get => state.FilePath; private set { state.FilePath = value; OnPropertyChanged(); } }

        string? errorMessage;
        public string? ErrorMessage { get => errorMessage; private set => Set(ref errorMessage, value); }

        public bool IsModified { get => state.IsModified; private set => state.IsModified = value; }

        bool isPlaying, isGenerating, stopRequest;
        public bool IsPlaying { get => isPlaying; private set => Set(ref isPlaying, value); }
        public bool IsGenerating { get => isGenerating; private set => Set(ref isGenerating, value); }

        public TextCompletionServiceSettings TextCompletionSettings => TextCompletionServiceSettings.Default;

        /// <summary>
        /// Made on first use: its event type holds WPF's message-box types, which the lines'
        /// own work does without.
        /// </summary>
        MessageBoxViewModel? messageBoxViewModel;
        public MessageBoxViewModel MessageBoxViewModel => messageBoxViewModel ??= new();
        public OpenFileDialogViewModel OpenFileDialogViewModel { get; } = new();
        public SaveFileDialogViewModel SaveFileDialogViewModel { get; } = new();

        public ActionCommand OpenCommand { get; }
        public ActionCommand SaveCommand { get; }
        public ActionCommand SaveAsCommand { get; }
        public ActionCommand PlayAllCommand { get; }
        public ActionCommand GenerateLineCommand { get; }

        static string Filter => $"{Texts.ScenarioFileFilterName}|*.csv|{Texts.ScenarioTsvFilter}|*.tsv|{Texts.ScenarioTxtFilter}|*.txt";

        public ScenarioEditorViewModel() : this(ScenarioEditorState.Default)
        {
        }

        public ScenarioEditorViewModel(ScenarioEditorState state)
        {
            this.state = state;
            OpenCommand = new ActionCommand(_ => true, _ =>
            {
                if (ConfirmSaved() && OpenFileDialogViewModel.Show($"{Texts.ScenarioFileFilterName}|*.csv;*.tsv;*.txt|{Filter}") is { Length: > 0 } file)
                    Open(file);
            });
            SaveCommand = new ActionCommand(_ => true, _ => SaveOrAsk(FilePath));
            SaveAsCommand = new ActionCommand(_ => true, _ => SaveOrAsk(null));
            PlayAllCommand = new ActionCommand(_ => true, async _ => await PlayAllAsync());
            GenerateLineCommand = new ActionCommand(_ => !IsGenerating, async _ => await GenerateLineAsync());
        }

        /// <summary>
        /// Before the lines are replaced: unsaved changes are saved (Yes, going on only if that
        /// worked), dropped (No) or kept with nothing done (Cancel).
        /// </summary>
        public bool ConfirmSaved()
        {
            if (!IsModified)
                return true;
            return MessageBoxViewModel.Show(Texts.ScenarioFileNotSavedMessage, Texts.ScenarioEditorWindowTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) switch
            {
                MessageBoxResult.Yes => SaveOrAsk(FilePath),
                MessageBoxResult.No => true,
                _ => false,
            };
        }

        /// <summary>
        /// Saves to the path, or to one asked for when there is none; false when nothing was saved.
        /// </summary>
        bool SaveOrAsk(string? path)
        {
            path ??= SaveFileDialogViewModel.Show(Filter, Path.GetFileName(FilePath));
            if (string.IsNullOrEmpty(path))
                return false;
            Save(path);
            return ErrorMessage is null;
        }

        /// <summary>
        /// Reads every line with a serif in its character's voice (a line whose speaker is no
        /// character in the current one's), one after another; a second call stops it.
        /// </summary>
        async Task PlayAllAsync()
        {
            if (IsPlaying)
            {
                stopRequest = true;
                return;
            }
            IsPlaying = true;
            try
            {
                var characters = CharacterSettings.Default;
                var timeline = new Timeline(string.Empty, 1920, 1080, 30, 48000, new());
                var frame = 0;
                foreach (var line in Lines.Where(x => !string.IsNullOrWhiteSpace(x.Serif)).ToList())
                {
                    if (stopRequest)
                        return;
                    if ((characters.Characters.FirstOrDefault(x => x.Name == line.Character) ?? characters.CurrentCharacter) is not { } character)
                        continue;
                    var voice = await VoiceItem.CreateVoiceItemAsync(character, line.Serif, [], null);
                    await voice.CreateVoiceFileAsync();
                    voice.ResetLength(timeline.VideoInfo, false);
                    timeline.TryAddItems([voice], frame, 0, false);
                    frame += voice.Length;
                }
                var scenes = new Scenes();
                scenes.AddScene(timeline);
                using var player = new TimelineAudioPlayer(timeline, scenes);
                await player.SeekAsync(TimeSpan.Zero);
                await player.TogglePlayAsync();
                // With repeat on, the player ends back at the start, so waiting for the position
                // alone would never end; the player's own end counts too.
                while (!stopRequest && player.IsPlaying && player.Position < timeline.VideoInfo.GetTimeFrom(frame))
                    await Task.Delay(33);
                await player.StopAsync();
            }
            catch (Exception e)
            {
                Log.Default.Write("failed to play the scenario", e);
                ErrorMessage = e.Message;
            }
            finally
            {
                IsPlaying = false;
                stopRequest = false;
            }
        }

        /// <summary>
        /// Adds the line that the text completion plug-in writes after the lines; an answer
        /// "speaker: line" whose speaker is one of the lines' goes into both columns.
        /// </summary>
        async Task GenerateLineAsync()
        {
            IsGenerating = true;
            try
            {
                var answer = await TextCompletionService.GenerateLineAsync(Lines.Select(x => (x.Character, x.Serif)).ToList(), null);
                var i = answer.IndexOf(": ", StringComparison.Ordinal);
                var speaker = i > 0 && Lines.Any(x => x.Character == answer[..i]) ? answer[..i] : null;
                Lines.Add(new ScenarioLineViewModel { Character = speaker ?? string.Empty, Serif = speaker is null ? answer : answer[(i + 2)..] });
            }
            catch (Exception e)
            {
                Log.Default.Write("failed to generate a line", e);
                ErrorMessage = $"{Texts.AITextGeneratorFailedMessage} {e.Message}";
            }
            finally
            {
                IsGenerating = false;
            }
        }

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
                IsModified = false;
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
                IsModified = false;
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
