/*
 * Keeps per-purpose file dialog state: the last used directory, up to 100 recent files newest
 * first, favorites and optional preset files, and builds dialog filters from the shared extension
 * list. A dialog made by CreateFileDialog writes back the chosen directory and, for open dialogs,
 * the picked file into the recent list. A lock guards every change to the recent list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using Microsoft.Win32;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Settings
{
    public class FileGroup(FileGroupType groupType, FileType fileType, FileExtensions extensions, string? customFilter = null, IEnumerable<string>? presetFiles = null)
    {
        private FileExtensions extensions = extensions;
        private string? customFilter = customFilter;

        public FileGroupType FileGroupType { get; } = groupType;

        public FileType FileType { get; } = fileType;

        public string? DialogDirectory { get; set; }

        public ObservableCollection<RecentFile> RecentFiles { get; } = [];
        public ObservableCollection<string> FavoriteFiles { get; } = [];

        [JsonIgnore]
        public IEnumerable<string> PresetFiles { get; } = presetFiles ?? [];

        private readonly Lock key = new();
        public void AddRecentFile(string file)
        {
            using (key.EnterScope())
            {
                // An existing entry is reused with its time refreshed and moved to the front; the
                // cap then removes index 100 until only 100 remain.
                var rf = RecentFiles.Where(x => x.Path == file).FirstOrDefault();
                if (rf != null)
                    RecentFiles.Remove(rf);
                if (rf == null)
                    rf = new(file);

                rf.UpdateTime();
                RecentFiles.Insert(0, rf);
                while (RecentFiles.Count > 100)
                    RecentFiles.RemoveAt(100);
            }
        }

        public void RemoveDeletedFiles()
        {
            using (key.EnterScope())
            {
                var remove = new List<RecentFile>();
                // Deletions are gathered first because removing from the collection while
                // enumerating it would throw.
                foreach (var rf in RecentFiles)
                {
                    if (!File.Exists(rf.Path))
                        remove.Add(rf);
                }
                foreach (var rf in remove)
                {
                    RecentFiles.Remove(rf);
                }

            }
        }

        public string CreateDialogFilter()
        {
            // A custom filter wins outright; with FileType 0 only the all-files pair is offered.
            if (!string.IsNullOrEmpty(customFilter))
                return customFilter;
            if (FileType == 0)
                return Texts.FileDialogAllFilterName + "|*.*";

            // An entry qualifies when all its flags are in the group's FileType: for 動画 | 画像, mp4
            // under 動画 is listed but mp4 under 音声 is not. The result reads like
            // "{FileType}ファイル|*.mp4;*.gif;|" followed by the all-files pair.
            var exts = extensions
                .Where(x => FileType.HasFlag(x.FileType))
                .Select(x => x.Extention)
                .Aggregate("", (a, b) => $"{a}*.{b};");
            if (!string.IsNullOrEmpty(exts))
                exts = $"{FileType}ファイル|{exts}|";
            exts = $"{exts}{Texts.FileDialogAllFilterName}|*.*;";
            return exts;
        }

        public T CreateFileDialog<T>(string defaultFileName, string? customFilter = null) where T : FileDialog, new()
        {
            var dialog = new T
            {
                Filter = customFilter ?? CreateDialogFilter(),
                FileName = defaultFileName,
            };
            if (Directory.Exists(DialogDirectory))
                dialog.InitialDirectory = DialogDirectory;
            
            // The handler runs only when the user confirms a name; it removes itself, so only the
            // first confirmation updates the directory and recent list, and only an open dialog
            // whose file exists adds to recents.
            dialog.FileOk += Ok;
            return dialog;

            void Ok(object? s, CancelEventArgs a)
            {
                DialogDirectory = Path.GetDirectoryName(dialog.FileName);
                if (dialog is OpenFileDialog openFileDialog)
                {
                    var file = dialog.FileName;
                    if (File.Exists(file))
                    {
                        AddRecentFile(file);
                    }
                }
                dialog.FileOk -= Ok;
            }
        }

        public void RemoveRecentFile(RecentFile? recentFile)
        {
            using (key.EnterScope())
            {
                // Null, or an entry not in the list, is ignored.
                if (recentFile == null || !RecentFiles.Contains(recentFile))
                    return;
                RecentFiles.Remove(recentFile);
            }
        }
    }
}
