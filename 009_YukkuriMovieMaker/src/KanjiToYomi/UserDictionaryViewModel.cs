/*
 * Backs the user dictionary editor: UserDictionaryViewModel holds one UserDictionaryListViewModel
 * per list of UserDictionary.Default and can show a given entry in its list. Each list view model
 * reads and writes its list only through get and set delegates into the shared settings object,
 * and refreshes its WordSets binding when that object reports a change to the property it was
 * given by name. Add, Remove, Import and Export are static and work on immutable lists, and the
 * commands assign each result back through the setter.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Immutable;
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.KanjiToYomi
{
    /// <summary>
    /// The user dictionary's editor: its three lists (UserDictionary.Default) and the list shown.
    /// </summary>
    class UserDictionaryViewModel : Bindable
    {
        /// <summary>
        /// In tab order; Select finds a list by its Stage.
        /// </summary>
        public UserDictionaryListViewModel[] Lists { get; }

        int selectedIndex;
        public int SelectedIndex { get => selectedIndex; set => Set(ref selectedIndex, value); }

        public UserDictionaryViewModel()
        {
            var d = UserDictionary.Default;
            // Each entry pairs a stage with the property name that OnDictionaryPropertyChanged
            // compares, and with delegates over that same property of d.
            Lists =
            [
                new(Texts.WordDictionaryTabHeader, ConversionStageType.WordDictionary, nameof(UserDictionary.WordSets), () => d.WordSets, x => d.WordSets = x, d.ResetWordSets),
                new(Texts.PronounceDictionaryTabHeader, ConversionStageType.PronounceDictionary, nameof(UserDictionary.PronouncingSets), () => d.PronouncingSets, x => d.PronouncingSets = x, d.ResetPronouncingSets),
                new(Texts.AsteriskDictionaryTabHeader, ConversionStageType.AsteriskDictionary, nameof(UserDictionary.AsteriskWordSets), () => d.AsteriskWordSets, x => d.AsteriskWordSets = x, d.ResetAsteriskWordSets),
            ];
        }

        /// <summary>
        /// Shows the list of the stage with the entry selected (the preview's jump to a rule).
        /// </summary>
        public void Select(ConversionStageType stage, WordSet wordSet)
        {
            var index = Array.FindIndex(Lists, x => x.Stage == stage);
            // A stage with no list leaves the selection unchanged.
            if (index < 0)
                return;
            // The list is shown first, then its entry selected.
            SelectedIndex = index;
            Lists[index].SelectedWordSet = wordSet;
        }
    }

    /// <summary>
    /// One list of the user dictionary: entries added after the selection, deleted, reset to the
    /// defaults after asking, sorted as the defaults are, imported from and exported to JSON files.
    /// </summary>
    class UserDictionaryListViewModel : Bindable
    {
        readonly Func<ImmutableList<WordSet>> get;
        readonly Action<ImmutableList<WordSet>> set;
        /// <summary>
        /// The UserDictionary property this list mirrors; change notifications for other properties
        /// are ignored.
        /// </summary>
        readonly string propertyName;

        public string Header { get; }
        public ConversionStageType Stage { get; }
        /// <summary>
        /// No copy is kept: every read goes to the settings object, and assigning replaces its list
        /// there.
        /// </summary>
        public ImmutableList<WordSet> WordSets { get => get(); set => set(value); }

        WordSet? selectedWordSet;
        public WordSet? SelectedWordSet { get => selectedWordSet; set => Set(ref selectedWordSet, value); }

        public MessageBoxViewModel MessageBoxViewModel { get; } = new();
        public OpenFileDialogViewModel OpenFileDialogViewModel { get; } = new();
        public SaveFileDialogViewModel SaveFileDialogViewModel { get; } = new();

        public ActionCommand AddCommand { get; }
        public ActionCommand DeleteCommand { get; }
        public ActionCommand ResetCommand { get; }
        public ActionCommand SortCommand { get; }
        public ActionCommand ImportCommand { get; }
        public ActionCommand ExportCommand { get; }

        static string Filter => $"{Texts.DictionaryDialogFilterName}|*.json";

        public UserDictionaryListViewModel(string header, ConversionStageType stage, string propertyName, Func<ImmutableList<WordSet>> get, Action<ImmutableList<WordSet>> set, Action reset)
        {
            Header = header;
            Stage = stage;
            this.propertyName = propertyName;
            this.get = get;
            this.set = set;
            // Weak, so the long-lived settings object does not keep every opened editor alive.
            WeakEventManager<UserDictionary, PropertyChangedEventArgs>.AddHandler(UserDictionary.Default, nameof(PropertyChanged), OnDictionaryPropertyChanged);

            AddCommand = new ActionCommand(_ => true, _ =>
            {
                // The new entry goes after the selected one and becomes selected, ready to be
                // filled in.
                var (list, added) = Add(WordSets, SelectedWordSet);
                WordSets = list;
                SelectedWordSet = added;
            });
            // When the parameter is a list of selected items, every WordSet in it is removed;
            // otherwise only SelectedWordSet is. Either way the command is enabled only while
            // SelectedWordSet is set.
            DeleteCommand = new ActionCommand(_ => SelectedWordSet is not null, p => WordSets = Remove(WordSets, (p as IList)?.OfType<WordSet>().ToArray() ?? (SelectedWordSet is { } x ? [x] : [])));
            ResetCommand = new ActionCommand(_ => true, _ =>
            {
                // Cancel is the default answer, so only an explicit OK resets the list.
                if (MessageBoxViewModel.Show(Texts.ResetDictionaryMessage, Header, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.OK)
                    reset();
            });
            SortCommand = new ActionCommand(_ => true, _ => WordSets = Sort(WordSets));
            ImportCommand = new ActionCommand(_ => true, _ =>
            {
                // A cancelled dialog or an empty path does nothing.
                if (OpenFileDialogViewModel.Show(Filter) is not { Length: > 0 } file)
                    return;
                try
                {
                    // WordSets is assigned only after Import returns, so a read or parse error
                    // leaves the list unchanged.
                    WordSets = Import(WordSets, file);
                }
                catch (Exception e)
                {
                    Log.Default.Write("failed to import a dictionary", e);
                    MessageBoxViewModel.Show(e.Message, Header);
                }
            });
            ExportCommand = new ActionCommand(_ => true, _ =>
            {
                if (SaveFileDialogViewModel.Show(Filter, Header + ".json") is not { Length: > 0 } file)
                    return;
                try
                {
                    Export(WordSets, file);
                }
                catch (Exception e)
                {
                    Log.Default.Write("failed to export a dictionary", e);
                    MessageBoxViewModel.Show(e.Message, Header);
                }
            });
        }

        void OnDictionaryPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // All three lists subscribe to the same object, so each reacts only to its own
            // property.
            if (e.PropertyName == propertyName)
                OnPropertyChanged(nameof(WordSets));
        }

        /// <summary>
        /// A new empty entry right after the given one, or at the end when there is none.
        /// </summary>
        internal static (ImmutableList<WordSet> List, WordSet Added) Add(ImmutableList<WordSet> list, WordSet? after)
        {
            var added = new WordSet(string.Empty, string.Empty);
            // An entry not in the list, like none, gives -1 and the new one is appended; for [A,
            // B] after A, it is inserted at 1, giving [A, new, B].
            var index = after is null ? -1 : list.IndexOf(after);
            return (index < 0 ? list.Add(added) : list.Insert(index + 1, added), added);
        }

        internal static ImmutableList<WordSet> Remove(ImmutableList<WordSet> list, IEnumerable<WordSet> removed) => list.RemoveRange(removed);

        /// <summary>
        /// The order of the default lists: longest From first, ties by From.
        /// </summary>
        internal static ImmutableList<WordSet> Sort(ImmutableList<WordSet> list) => [.. list.OrderByDescending(x => x.From?.Length ?? 0).ThenBy(x => x.From)];

        /// <summary>
        /// Writes the whole list as an indented JSON array, replacing any file already at the path.
        /// </summary>
        internal static void Export(IEnumerable<WordSet> list, string path) => File.WriteAllText(path, JsonConvert.SerializeObject(list, Formatting.Indented));

        /// <summary>
        /// The file's entries after the list's own; one with the From, To and IsRegex of an entry
        /// already there is skipped.
        /// </summary>
        internal static ImmutableList<WordSet> Import(ImmutableList<WordSet> list, string path)
        {
            // A file holding JSON null gives no entries rather than a null array.
            var imported = JsonConvert.DeserializeObject<WordSet?[]>(File.ReadAllText(path)) ?? [];
            var result = list.ToBuilder();
            foreach (var wordSet in imported)
            {
                // Null entries are dropped, and since the check runs against the growing builder,
                // duplicates within the file are added once: with a→b present, a file holding a→b
                // and a→c twice adds a→c once.
                if (wordSet is not null && !result.Any(x => x.From == wordSet.From && x.To == wordSet.To && x.IsRegex == wordSet.IsRegex))
                    result.Add(wordSet);
            }
            return result.ToImmutable();
        }
    }
}
