/*
 * A WPF control for picking a file path: from a combo box list, an open-file dialog, drag and
 * drop, or a clipboard paste, with the result written to the two-way bound Value. ReloadFilesList
 * builds the candidate list from the directory's files, the resolved file group's favorites, the
 * current Value and the group's presets, filtered by FileType, ListupFilter and Filter. Property
 * changes trigger a cheap rebuild that skips the directory scan; opening the drop-down, or
 * hovering while the list is stale, triggers a full scan. Every user pick goes through
 * UpdateValue, and the isEditing and isFileListChanging flags keep programmatic selection changes
 * from feeding back into Value. The nested FileItem wraps each entry with a live favorite toggle
 * and a lazily loaded thumbnail.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using static YukkuriMovieMaker.Commons.DataObjectFormatHandler;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Template parts are looked up by name in OnApplyTemplate, so a style without all five PART_
    /// elements gets no event wiring at all.
    /// </summary>
    public class FileSelector : Control, IPropertyEditorControl, IDisposable
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;
        /// <summary>
        /// True only while UpdateValue writes DirectoryPath and Value; SelectionChanged ignores
        /// events then, and Button_Click refuses to open a dialog.
        /// </summary>
        private bool isEditing = false;
        /// <summary>
        /// Set for the whole of ReloadFilesList, so assigning combobox.SelectedItem there does not
        /// come back through Combobox_SelectionChanged as a user choice.
        /// </summary>
        private bool isFileListChanging = false;
        /// <summary>
        /// The directory whose contents were last scanned into Files, or null after a rebuild
        /// without scanning; Combobox_MouseEnter rescans when it differs from DirectoryPath.
        /// </summary>
        private string? fileListDir;
        private bool disposedValue;
        /// <summary>
        /// When true, paste and drop reject files outside DirectoryPath, favorites are left out of
        /// the list, and GetFilesSafe does not fall back to the directory of Value.
        /// </summary>
        public static readonly DependencyProperty IsDirectoryPathLockedProperty =
            DependencyProperty.Register(nameof(IsDirectoryPathLocked), typeof(bool), typeof(FileSelector), new PropertyMetadata(false));
        public bool IsDirectoryPathLocked
        {
            get => (bool)GetValue(IsDirectoryPathLockedProperty);
            set => SetValue(IsDirectoryPathLockedProperty, value);
        }
        /// <summary>
        /// A change only triggers the cheap rebuild, which returns early when fileListDir already
        /// matches and Value is already in Files.
        /// </summary>
        public static readonly DependencyProperty DirectoryPathProperty =
             DependencyProperty.Register(nameof(DirectoryPath), typeof(string), typeof(FileSelector), new FrameworkPropertyMetadata(null, (s, a) =>
             {
                 if (s is not FileSelector c)
                 {
                     return;
                 }
                 c.ReloadFilesList(false);
             }));
        public string DirectoryPath
        {
            get => (string)GetValue(DirectoryPathProperty);
            set => SetValue(DirectoryPathProperty, value);
        }
        /// <summary>
        /// Passed to every FileItem as HasThumbnail; while it is false, FileItem.Source returns
        /// null and never starts a load.
        /// </summary>
        public static readonly DependencyProperty ShowThubmnailProperty =
             DependencyProperty.Register(nameof(ShowThumbnail), typeof(bool), typeof(FileSelector), new PropertyMetadata(false));
        public bool ShowThumbnail
        {
            get => (bool)GetValue(ShowThubmnailProperty);
            set => SetValue(ShowThubmnailProperty, value);
        }
        /// <summary>
        /// Tried in list order before the shell thumbnail; see LoadThumbnailWithCustomLoadersAsync.
        /// </summary>
        public static readonly DependencyProperty ThumbnailLoadersProperty =
             DependencyProperty.Register(nameof(ThumbnailLoaders), typeof(IList<IFileSelectorThumbnailLoader>), typeof(FileSelector), new PropertyMetadata(null));
        public IList<IFileSelectorThumbnailLoader>? ThumbnailLoaders
        {
            get => (IList<IFileSelectorThumbnailLoader>?)GetValue(ThumbnailLoadersProperty);
            set => SetValue(ThumbnailLoadersProperty, value);
        }
        public static readonly DependencyProperty TrailingContentTemplateProperty =
            DependencyProperty.Register(nameof(TrailingContentTemplate), typeof(DataTemplate), typeof(FileSelector), new PropertyMetadata(null));
        public DataTemplate? TrailingContentTemplate
        {
            get => (DataTemplate?)GetValue(TrailingContentTemplateProperty);
            set => SetValue(TrailingContentTemplateProperty, value);
        }
        /// <summary>
        /// Binds two-way by default, so UpdateValue writing Value also pushes the path back to the
        /// bound source.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
             DependencyProperty.Register(nameof(Value), typeof(string), typeof(FileSelector), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (s, a) =>
             {
                 if (s is not FileSelector c)
                 {
                     return;
                 }
                 // Moving within one directory to a file already listed keeps the list as is: from
                 // dir\a.wav to dir\b.wav, with b.wav in Files, no rebuild happens; an empty old
                 // or new value always rebuilds.
                 if (a.OldValue is string oldF && a.NewValue is string newF
                    && !string.IsNullOrEmpty(oldF) && !string.IsNullOrEmpty(newF)
                    && Path.GetDirectoryName(oldF) == Path.GetDirectoryName(newF)
                    && c.Files?.Any(x => x.FilePath == newF) == true
                    )
                 {
                     return;
                 }
                 c.ReloadFilesList(false);
             }));
        public string? Value
        {
            get => (string?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
        public static readonly DependencyProperty FileGroupProperty =
             DependencyProperty.Register(nameof(FileGroup), typeof(FileGroupType), typeof(FileSelector), new PropertyMetadata(FileGroupType.None));
        public FileGroupType FileGroup
        {
            get => (FileGroupType)GetValue(FileGroupProperty);
            set => SetValue(FileGroupProperty, value);
        }

        /// <summary>
        /// When non-empty this key wins over FileGroup in ResolveCurrentFileGroup and in every
        /// FileItem's ResolveGroup.
        /// </summary>
        public static readonly DependencyProperty CustomFileGroupKeyProperty =
             DependencyProperty.Register(nameof(CustomFileGroupKey), typeof(string), typeof(FileSelector), new PropertyMetadata(null));
        public string? CustomFileGroupKey
        {
            get => (string?)GetValue(CustomFileGroupKeyProperty);
            set => SetValue(CustomFileGroupKeyProperty, value);
        }

        /// <summary>
        /// Treated as bit flags: a file passes when the type from FileExtensions.GetFileType shares
        /// a bit with it, and FileType.None turns this filter off.
        /// </summary>
        public static readonly DependencyProperty FileTypeProperty =
             DependencyProperty.Register(nameof(FileType), typeof(FileType), typeof(FileSelector), new PropertyMetadata(FileType.動画));
        public FileType FileType
        {
            get => (FileType)GetValue(FileTypeProperty);
            set => SetValue(FileTypeProperty, value);
        }
        /// <summary>
        /// Label paired with Filter in dialog-style filter strings; when null, Filter itself is
        /// used as the label.
        /// </summary>
        public static readonly DependencyProperty FilterNameProperty =
             DependencyProperty.Register(nameof(FilterName), typeof(string), typeof(FileSelector), new PropertyMetadata(null));
        public string? FilterName
        {
            get => (string?)GetValue(FilterNameProperty);
            set => SetValue(FilterNameProperty, value);
        }
        /// <summary>
        /// A ';'-separated wildcard list such as "*.wav;*.mp3"; when empty, IsFilterMatch falls
        /// back to the group's dialog filter and the list applies no pattern at all.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
             DependencyProperty.Register(nameof(Filter), typeof(string), typeof(FileSelector), new PropertyMetadata(null));
        public string? Filter
        {
            get => (string?)GetValue(FilterProperty);
            set => SetValue(FilterProperty, value);
        }
        public Func<string, bool>? ListupFilter { get; set; }//引数のファイルパスがリストアップ時に表示するべきか判定する

        /// <summary>
        /// When true, ReloadFilesList puts an item with a null path at index 0, so the user can
        /// pick "no file".
        /// </summary>
        public bool AllowEmptyFilePath { get; set; } = true;

        /// <summary>
        /// Always replaced as a whole new list, never changed in place, so bindings see a new
        /// instance whenever the content differs.
        /// </summary>
        public static readonly DependencyProperty FilesProperty =
             DependencyProperty.Register(nameof(Files), typeof(List<FileItem>), typeof(FileSelector), new PropertyMetadata(null));
        public List<FileItem>? Files
        {
            get => (List<FileItem>?)GetValue(FilesProperty);
            set => SetValue(FilesProperty, value);
        }


        static FileSelector()
        {
            // Lets the control take its template from the theme style keyed by this type; the
            // default height becomes 26.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FileSelector), new FrameworkPropertyMetadata(typeof(FileSelector)));
            HeightProperty.OverrideMetadata(typeof(FileSelector), new FrameworkPropertyMetadata(26.0));
        }

        public FileSelector()
        {
            // Runs before any template exists, so combobox is null and only Files is built,
            // without a directory scan.
            ReloadFilesList(false);

            copyCommand = new ActionCommand(_ => !string.IsNullOrEmpty(Value), _ => Clipboard.SetText(Value));

            // Enabled only while the clipboard offers text or a file list; ContextMenu_Opened
            // re-queries this each time the menu opens.
            pasteCommand = new ActionCommand(_ =>
            {
                var handler = FromClipboard();
                if (handler is null)
                {
                    return false;
                }
                var types = handler.GetPriorityOrderedContainsFormats().ToList();
                return types.Contains(DataType.Text) || types.Contains(DataType.File);
            }, _ =>
            {
                var handler = FromClipboard();

                if (handler is null)
                {
                    return;
                }
                // Quoted paths are unquoted first. Any failed check (missing file, other directory
                // while locked, filter, ListupFilter) returns from the whole handler, so the
                // file-list branch below is then not tried.
                if (handler.HasText())
                {
                    string file = (handler.GetText() ?? string.Empty).Trim('"');

                    if (!File.Exists(file))
                    {
                        return;
                    }
                    if (IsDirectoryPathLocked && DirectoryPath != Path.GetDirectoryName(file))
                    {
                        return;
                    }
                    if (!IsFilterMatch(file))
                    {
                        return;
                    }
                    if (ListupFilter is not null && !ListupFilter(file))
                    {
                        return;
                    }
                    UpdateValue(file);
                }
                // Only the first file of the list is used; the checks match Combobox_Drop.
                if (handler.HasFiles())
                {
                    var file = handler.GetFiles().FirstOrDefault();
                    if (string.IsNullOrEmpty(file))
                    {
                        return;
                    }
                    if (!IsFilterMatch(file))
                    {
                        return;
                    }
                    if (IsDirectoryPathLocked && DirectoryPath != Path.GetDirectoryName(file))
                    {
                        return;
                    }
                    if (ListupFilter is not null && !ListupFilter(file))
                    {
                        return;
                    }
                    UpdateValue(file);

                }
            });
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaches from the previous template parts before fetching the new ones, so applying
            // a template again does not subscribe twice.
            RemoveEvent();

            combobox = GetTemplateChild("PART_ComboBox") as ComboBox;
            button = GetTemplateChild("PART_Button") as Button;
            contextMenu = GetTemplateChild("PART_ContextMenu") as ContextMenu;
            copyMenuItem = GetTemplateChild("PART_CopyMenuItem") as MenuItem;
            pasteMenuItem = GetTemplateChild("PART_PasteMenuItem") as MenuItem;

            AddEvnet();
        }

        ComboBox? combobox;
        Button? button;
        ContextMenu? contextMenu;
        MenuItem? copyMenuItem;
        MenuItem? pasteMenuItem;

        readonly ActionCommand copyCommand;
        readonly ActionCommand pasteCommand;

        private void AddEvnet()
        {
            // All five parts are required; if any is missing, nothing is wired, including the menu
            // commands.
            if (combobox is null || button is null || contextMenu is null || copyMenuItem is null || pasteMenuItem is null)
            {
                return;
            }

            combobox.SelectionChanged += Combobox_SelectionChanged;
            combobox.DropDownOpened += Combobox_DropDownOpened;
            combobox.MouseEnter += Combobox_MouseEnter;

            button.Click += Button_Click;

            combobox.AllowDrop = true;
            combobox.Drop += Combobox_Drop;
            combobox.DragOver += Combobox_DragOver;

            contextMenu.Opened += ContextMenu_Opened;

            copyMenuItem.Command = copyCommand;
            pasteMenuItem.Command = pasteCommand;
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // The ActionCommands do not watch Value or the clipboard themselves, so their enabled
            // state is refreshed here, just before the menu shows.
            foreach (ActionCommand command in new[] { copyCommand, pasteCommand })
            {
                command.RaiseCanExecuteChanged();
            }
        }

        private void RemoveEvent()
        {
            // Unlike AddEvnet, the context menu is not part of this check.
            if (combobox is null || button is null || copyMenuItem is null || pasteMenuItem is null)
            {
                return;
            }

            combobox.SelectionChanged -= Combobox_SelectionChanged;
            combobox.DropDownOpened -= Combobox_DropDownOpened;
            combobox.MouseEnter -= Combobox_MouseEnter;

            button.Click -= Button_Click;

            combobox.Drop -= Combobox_Drop;
            combobox.DragOver -= Combobox_DragOver;

            //ContextMenu.Openedを削除していない

            copyMenuItem.Command = null;
            pasteMenuItem.Command = null;
        }

        private void Combobox_MouseEnter(object sender, MouseEventArgs e)
        {
            // Rescans when the list was not built from the current directory, so the drop-down
            // already holds fresh items before it opens.
            if (fileListDir != DirectoryPath)
            {
                ReloadFilesList(true);
            }
        }

        private void Combobox_DragOver(object sender, DragEventArgs e)
        {
            // Defaults to refusing the drop and marks the event handled, so the combo box does its
            // own drag handling; only data carrying files is offered copy or move.
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            var handler = FromDataObject(e.Data);
            if (!handler.HasFiles())
            {
                return;
            }

            e.Effects = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
        }

        /// <summary>
        /// A non-empty custom key selects a custom group; otherwise the FileGroup enum value picks
        /// the group. Either lookup may yield null.
        /// </summary>
        private FileGroup? ResolveCurrentFileGroup()
        {
            if (!string.IsNullOrEmpty(CustomFileGroupKey))
            {
                return FileSettings.Default.Groups.GetCustomGroup(CustomFileGroupKey);
            }
            return FileSettings.Default.Groups.GetGroup(FileGroup);
        }

        /// <summary>
        /// Builds a dialog-style filter "label|patterns|label|patterns" and checks only the
        /// odd-indexed pattern parts. With Filter "*.wav;*.mp3" and no FilterName, the string is
        /// "*.wav;*.mp3|*.wav;*.mp3", parts[1] is split at ';', and "A.WAV" matches "^.*\.wav$"
        /// case-insensitively.
        /// </summary>
        private bool IsFilterMatch(string file)
        {
            string filter;
            if (string.IsNullOrEmpty(Filter))
            {
                filter = ResolveCurrentFileGroup()?.CreateDialogFilter() ?? (Texts.FileDialogAllFilterName + "|*.*");
            }
            else
            {
                filter = (FilterName ?? Filter) + "|" + Filter;
            }
            var filename = Path.GetFileName(file);
            var parts = filter.Split('|');
            for (int i = 1; i < parts.Length; i += 2)
            {
                foreach (var pattern in parts[i].Split(';'))
                {
                    // Regex.Escape turns '*' into "\*", which becomes ".*"; other characters, '?'
                    // included, stay literal.
                    string regexPattern = "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace("\\*", ".*") + "$";
                    if (System.Text.RegularExpressions.Regex.IsMatch(filename, regexPattern, RegexOptions.IgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void Combobox_Drop(object sender, DragEventArgs e)
        {
            // Only the FileDrop format is accepted; DragOver's HasFiles check is made through the
            // handler instead.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }

            var handler = FromDataObject(e.Data);
            string? file = handler.GetFiles().FirstOrDefault();
            if (string.IsNullOrEmpty(file))
            {
                return;
            }

            string? dir = Path.GetDirectoryName(file);

            if (IsDirectoryPathLocked && DirectoryPath != dir)
            {
                return;
            }
            if (!IsFilterMatch(file))
            {
                return;
            }
            if (ListupFilter is not null && !ListupFilter(file))
            {
                return;
            }
            UpdateValue(file);
        }

        private void Combobox_DropDownOpened(object sender, EventArgs e)
        {
            // Each opening of the drop-down rescans the directory, so files added on disk since
            // the last scan appear.
            ReloadFilesList(true);
        }

        private void Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (combobox is null)
            {
                return;
            }
            // Skips events where the selection already equals Value, where nothing is selected
            // (-1, as when Files is replaced), and any raised while UpdateValue or ReloadFilesList
            // is running.
            if (combobox.SelectedValue as string == Value)
            {
                return;
            }
            if (combobox.SelectedIndex == -1)
            {
                return;
            }
            if (isEditing)
            {
                return;
            }
            if (isFileListChanging)
            {
                return;
            }

            UpdateValue(combobox.SelectedValue as string);
        }
        /// <summary>
        /// The single path for user picks, with BeginEdit and EndEdit around the writes.
        /// DirectoryPath is set first, and its callback rebuilds the list while Value still holds
        /// the old path; the Value write may then rebuild it again. An empty or null value clears
        /// Value and leaves DirectoryPath alone.
        /// </summary>
        private void UpdateValue(string? value)
        {
            isEditing = true;
            BeginEdit?.Invoke(this, EventArgs.Empty);
            if (!string.IsNullOrEmpty(value))
            {
                DirectoryPath = Path.GetDirectoryName(value);
            }
            Value = value;
            EndEdit?.Invoke(this, EventArgs.Empty);
            isEditing = false;

            // Only a file that exists on disk is recorded in the group's recent files.
            if (File.Exists(Value))
            {
                ResolveCurrentFileGroup()?.AddRecentFile(Value);
            }
        }

        private void ReloadFilesList(bool isLoadFiles)
        {
            // The cheap rebuild returns at once when the list already belongs to this directory
            // and contains Value.
            if (!isLoadFiles)
            {
                if (fileListDir == DirectoryPath
                    && Files is not null
                    && Files.Any(x => x.FilePath == Value)
                    )
                {
                    return;
                }
            }

            isFileListChanging = true;

            var group = ResolveCurrentFileGroup();

            // Only a full reload reads the disk; the cheap rebuild starts with no directory files.
            var files = isLoadFiles ? GetFilesSafe() : [];

            var favorites = IsDirectoryPathLocked ? Enumerable.Empty<string>() : group?.FavoriteFiles ?? Enumerable.Empty<string>();

            var presets = group?.PresetFiles ?? Enumerable.Empty<string>();

            // Value is added so the current file stays listable even when it lies outside the
            // scanned directory.
            var opened = !string.IsNullOrEmpty(Value) ? new[] { Value } : [];

            // Pipeline: merge and de-duplicate, keep matching FileType or Value, keep ListupFilter
            // passes or Value, apply Filter by regex, sort by name in natural order, append
            // presets not yet present, wrap each path, then move favorites to the front. The sort
            // is stable, so b2, b10 and a favorite fav become fav, b2, b10.
            var list = files
                .Concat(favorites)
                .Concat(opened)
                .Distinct()
                .Where(file => FileType == FileType.None
                    //ファイル形式指定有りかつ、選択中のファイルと一致はどちらも満たさなければ除外
                    || (((FileSettings.Default.FileExtensions.GetFileType(file) & FileType) != FileType.None)
                    || file == Value)
                    )
                //現在選択中のファイルと一致または、ListupFilterがnullまたはListupFilterをパス
                .Where(file => file == Value || (ListupFilter?.Invoke(file) ?? true))
                .Where(file => string.IsNullOrEmpty(Filter)
                    || Regex.IsMatch(Path.GetFileName(file), @"^(" + Filter.Replace("*", ".*").Replace(";", "|") + ")$"))
                .OrderBy(f => Path.GetFileName(f) ?? string.Empty, new NaturalComparer())
                .Union(presets)
                .Select(file => new FileItem(FileGroup, CustomFileGroupKey, file, ShowThumbnail, ThumbnailLoaders))
                .OrderByDescending(x => x.IsFavorite ? 1 : 0)
                .ToList();

            if (AllowEmptyFilePath)
            {
                list.Insert(0, new FileItem(FileGroup, CustomFileGroupKey, null, ShowThumbnail, ThumbnailLoaders));
            }

            // Items are compared one by one with DeeepEquals; when nothing differs, Files keeps
            // its instance, so the combo box keeps its items, selection and loaded thumbnails.
            bool isUpdate = false;
            if (Files is null || Files.Count != list.Count)
            {
                isUpdate = true;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (!Files[i].DeeepEquals(list[i]))
                    {
                        isUpdate = true;
                        break;
                    }
                }
            }

            if (isUpdate)
            {
                Files = list;
                // Only a full reload records the scanned directory; the cheap rebuild sets null,
                // which Combobox_MouseEnter compares against DirectoryPath.
                if (isLoadFiles)
                {
                    fileListDir = DirectoryPath;
                }
                else
                {
                    fileListDir = null;
                }
                if (combobox is not null)
                {
                    // Selects the item for Value, or the empty item when Value is empty;
                    // isFileListChanging is still set, so this selection does not write Value
                    // back.
                    combobox.SelectedItem = list.FirstOrDefault(x => x.FilePath == Value || (string.IsNullOrEmpty(x.FilePath) && string.IsNullOrEmpty(Value)));
                }
            }

            isFileListChanging = false;
        }

        /// <summary>
        /// Lists the top level of DirectoryPath; when that is empty and not locked, it lists the
        /// directory of Value instead. The listed errors are logged with DirectoryPath and yield an
        /// empty array.
        /// </summary>
        private string[] GetFilesSafe()
        {
            try
            {
                if (!string.IsNullOrEmpty(DirectoryPath) && Directory.Exists(DirectoryPath))
                {
                    return Directory.GetFiles(DirectoryPath);
                }
                else if (!IsDirectoryPathLocked && string.IsNullOrEmpty(DirectoryPath))
                {
                    string? dir = Path.GetDirectoryName(Value);
                    if (Directory.Exists(dir))
                    {
                        return Directory.GetFiles(dir);
                    }
                }

            }
            catch (UnauthorizedAccessException e)
            {
                Log.Default.Write(Texts.GetFileListFailedMessage + "\r\n" + DirectoryPath, e);
            }
            catch (FileNotFoundException e)
            {
                Log.Default.Write(Texts.GetFileListFailedMessage + "\r\n" + DirectoryPath, e);
            }
            catch (IOException e) when (e.HResult == -2147023504)
            {
                Log.Default.Write(Texts.GetFileListFailedMessage + "\r\n" + DirectoryPath, e);
            }
            catch (IOException e)
            {
                Log.Default.Write(Texts.GetFileListFailedMessage + "\r\n" + DirectoryPath, e);
            }


            return [];
        }

        /// <summary>
        /// One list entry. Favorite state is read from and written to the file group each time
        /// instead of being stored, and the thumbnail loads on first request.
        /// </summary>
        public class FileItem : ValidatableBindable
        {
            private string? filepath;
            public bool IsFavorite
            {
                // Reads the group's FavoriteFiles live; with no resolvable group, the item is
                // never a favorite.
                get => ResolveGroup()?.FavoriteFiles.Contains(FilePath) ?? false;
                set
                {
                    // Raises changing and changed even when there is no group, so bound check
                    // boxes refresh back to the real state.
                    OnPropertyChanging(nameof(IsFavorite));

                    var group = ResolveGroup();

                    if (group is null)
                    {
                        OnPropertyChanged(nameof(IsFavorite));
                        return;
                    }
                    if (value && !group.FavoriteFiles.Contains(FilePath))
                    {
                        group.FavoriteFiles.Add(FilePath);
                    }
                    else if (!value && group.FavoriteFiles.Contains(FilePath))
                    {
                        group.FavoriteFiles.Remove(FilePath);
                    }
                    OnPropertyChanged(nameof(IsFavorite));
                }
            }


            /// <summary>
            /// Also raises a change for FileName, which is derived from the path.
            /// </summary>
            public string? FilePath { get => filepath; set => Set(ref filepath, value, etcChangedPropertyNames: [nameof(FileName)]); }
            public string FileName
            {
                get
                {
                    // A null path gives the combo box's "unselected" display text.
                    return Path.GetFileName(FilePath) ?? Texts.ComboBoxUnselectedItemDisplay;
                }
            }
            public bool HasThumbnail { get; set; }

            private readonly FileGroupType groupType;
            private readonly string? customFileGroupKey;
            private readonly IList<IFileSelectorThumbnailLoader>? thumbnailLoaders;
            private FileGroup? ResolveGroup()
            {
                if (!string.IsNullOrEmpty(customFileGroupKey))
                {
                    return FileSettings.Default.Groups.GetCustomGroup(customFileGroupKey);
                }
                return FileSettings.Default.Groups.GetGroup(groupType);
            }

            /// <summary>
            /// Shared by every FileItem, this caps concurrent thumbnail loads at the processor
            /// count with a ceiling of 8: 4 on a four-core machine, 8 on sixteen cores.
            /// </summary>
            private static readonly SemaphoreSlim semaphore = new(Math.Min(Environment.ProcessorCount, 8));

            private BitmapSource? source;
            /// <summary>
            /// The first read by a binding starts BeginLoadThumbnailAsync and returns null;
            /// loadTask keeps further reads from starting a second load until that one finishes.
            /// </summary>
            public BitmapSource? Source
            {
                get
                {
                    if (!HasThumbnail)
                    {
                        return null;
                    }
                    if (source is null && loadTask is null)
                    {
                        loadTask = BeginLoadThumbnailAsync();
                    }

                    return source;
                }
                set => Set(ref source, value, etcChangedPropertyNames: []);
            }

            private Task? loadTask;
            /// <summary>
            /// Overloads without a custom group key; the item then resolves its group from the enum
            /// value alone.
            /// </summary>
            public FileItem(FileGroupType type, string? path, bool hasThumbnail) : this(type, null, path, hasThumbnail, null)
            {
            }

            public FileItem(FileGroupType type, string? path, bool hasThumbnail, IList<IFileSelectorThumbnailLoader>? thumbnailLoaders) : this(type, null, path, hasThumbnail, thumbnailLoaders)
            {
            }

            public FileItem(FileGroupType type, string? customFileGroupKey, string? path, bool hasThumbnail, IList<IFileSelectorThumbnailLoader>? thumbnailLoaders)
            {
                groupType = type;
                this.customFileGroupKey = customFileGroupKey;
                HasThumbnail = hasThumbnail;
                this.thumbnailLoaders = thumbnailLoaders;
                FilePath = path;
            }


            /// <summary>
            /// Compares favorite state, path and thumbnail flag only, not loaded bitmaps;
            /// ReloadFilesList uses it to decide whether Files must be replaced.
            /// </summary>
            public bool DeeepEquals(FileItem item)
            {
                return IsFavorite == item.IsFavorite && FilePath == item.FilePath && HasThumbnail==item.HasThumbnail;
            }
            
            /// <summary>
            /// Waits for a semaphore slot, tries the custom loaders, then falls back to the shell
            /// thumbnail. Because of ConfigureAwait(false) this runs off the UI thread, so the
            /// change notice is sent through the application dispatcher. When nothing loads,
            /// loadTask is cleared and a later read of Source starts another attempt.
            /// </summary>
            public async Task BeginLoadThumbnailAsync()
            {
                await semaphore.WaitAsync().ConfigureAwait(false);
                try
                {
                    BitmapSource? loaded = await LoadThumbnailWithCustomLoadersAsync(FilePath).ConfigureAwait(false);
                    loaded ??= await ShellThumbnail.LoadCroppedThumbnailAsync(FilePath, 1000, 50).ConfigureAwait(false);

                    source = loaded;

                    if (source is not null)
                    {
                        Application.Current.Dispatcher.Invoke(() => OnPropertyChanged(nameof(Source)));
                    }
                    loadTask = null;
                }
                finally
                {
                    semaphore.Release();
                }
            }

            /// <summary>
            /// Loaders are tried in order. Null entries and loaders that decline the path are
            /// skipped, and a throwing loader counts as returning nothing. The first bitmap that
            /// survives ApplyThumbnailEffect is returned.
            /// </summary>
            private async Task<BitmapSource?> LoadThumbnailWithCustomLoadersAsync(string? filePath)
            {
                if (string.IsNullOrEmpty(filePath) || thumbnailLoaders is null)
                {
                    return null;
                }

                foreach (IFileSelectorThumbnailLoader loader in thumbnailLoaders)
                {
                    if (loader is null || !loader.CanLoad(filePath))
                    {
                        continue;
                    }

                    BitmapSource? source;

                    try
                    {
                        source = await loader.LoadThumbnailAsync(filePath).ConfigureAwait(false);
                    }
                    catch
                    {
                        source = null;
                    }

                    if (source is null)
                    {
                        continue;
                    }

                    BitmapSource processed = ShellThumbnail.ApplyThumbnailEffect(source, 50, false);
                    // Freezing makes the bitmap created on a worker thread usable from the UI
                    // thread that binds to Source.
                    processed?.Freeze();
                    if (processed is not null)
                    {
                        return processed;
                    }
                }

                return null;
            }
        }

        #region IDisposable

        /// <summary>
        /// Only the first call with disposing set detaches the template handlers; later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    RemoveEvent();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Does nothing while an edit is in progress or when no file group resolves, since the
        /// dialog comes from the group. A non-empty Filter is passed as "label|patterns;".
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (isEditing)
            {
                return;
            }

            string? filter = string.IsNullOrEmpty(Filter) ? null : ((FilterName ?? Filter) + "|" + Filter + ";");
            var dlg = ResolveCurrentFileGroup()?.CreateFileDialog<Microsoft.Win32.OpenFileDialog>(null, filter);
            if (dlg is null)
            {
                return;
            }
            // Opens in Value's directory with Value preselected, but only when that directory
            // still exists.
            if (!string.IsNullOrEmpty(Value))
            {
                var dir = Path.GetDirectoryName(Value);
                if (Directory.Exists(dir))
                {
                    dlg.InitialDirectory = dir;
                    dlg.FileName = Value;
                }
            }
            var result = dlg.SafeShowDialog();
            // The chosen file goes straight to UpdateValue, without the lock, filter and
            // ListupFilter checks that paste and drop apply.
            if (result is true)
            {
                UpdateValue(dlg.FileName);
            }
        }
    }
}
