/*
 * Watches a folder per character for new or changed audio files and raises CustomVoiceCreated with
 * that character and the file path. The character list in the settings drives a dictionary of
 * FileSystemWatcher instances, which the collection handler keeps in step, and each character's
 * custom-voice properties reconfigure its watcher. Watcher events pass through one shared
 * synchronizing object into Watcher_Created. That handler waits until the audio file and its
 * matching .txt file can be read, raises the event, and records the file in recentAudioFiles so
 * that repeat notifications for the same write are skipped.
 */
using System.ComponentModel;
using System.IO;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project
{
    internal class CustomVoiceFactory
    {
        /// <summary>
        /// One watcher per character; after each collection change the key set matches the
        /// settings' character list.
        /// </summary>
        private readonly Dictionary<Character, FileSystemWatcher> watchers = [];
        /// <summary>
        /// Files already reported, each with the time it was last handled; access is guarded by
        /// locking on the list itself.
        /// </summary>
        private readonly List<AudioFile> recentAudioFiles = [];

        /// <summary>
        /// Set as every watcher's SynchronizingObject, so their events are marshalled through this
        /// one Control instead of being raised on system threads.
        /// </summary>
        private readonly ISynchronizeInvoke synchronizingObject = new System.Windows.Forms.Control();

        public event EventHandler<CustomVoiceCreatedEventArgs>? CustomVoiceCreated;

        /// <summary>
        /// Tracks one reported file; the file counts as changed only when its last write time is
        /// later than the time it was last handled.
        /// </summary>
        private class AudioFile
        {
            public string FilePath { get; }

            public DateTime LastAccess { get; private set; }
            public bool IsChanged => new FileInfo(FilePath).LastWriteTimeUtc > LastAccess;

            public AudioFile(string filePath)
            {
                FilePath = filePath;
                UpdateLastAccess();
            }

            public void UpdateLastAccess()
            {
                var fileAccess = new FileInfo(FilePath).LastWriteTimeUtc;
                var now = DateTime.UtcNow;
                // LastAccess is the later of the write time and now. A file written at t and
                // handled at t+2s gets t+2s, so a Changed event from that same write finds
                // IsChanged false. A write time ahead of the clock is kept as is, so the file is
                // not seen as changed right away.
                LastAccess = fileAccess > now ? fileAccess : now;
            }
        }

        public class CustomVoiceCreatedEventArgs : EventArgs
        {
            public CustomVoiceCreatedEventArgs(Character character, string file)
            {
                Character = character;
                File = file;
            }

            public Character Character { get; }
            public string File { get; }
        }

        public CustomVoiceFactory()
        {
            SettingsBase<CharacterSettings>.Default.Characters.CollectionChanged += Characters_CollectionChanged;
            // Called once with null arguments so that watchers exist for characters already
            // present, since the subscription only reports later changes.
            Characters_CollectionChanged(null, null);
        }

        private void Characters_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs? e)
        {
            // Set differences against the current character list: keys no longer present are torn
            // down, and new characters get a watcher.
            var removedCharacters = watchers.Keys.Except(SettingsBase<CharacterSettings>.Default.Characters).ToList();
            var addedCharacters = SettingsBase<CharacterSettings>.Default.Characters.Except(watchers.Keys).ToList();

            foreach (var removedCharacter in removedCharacters)
            {
                // The watcher is stopped, unhooked and disposed, and the character's property
                // subscription is dropped, so no handler of this object stays attached to either.
                watchers[removedCharacter].EnableRaisingEvents = false;
                watchers[removedCharacter].Created -= Watcher_Created;
                watchers[removedCharacter].Changed -= Watcher_Created;
                watchers[removedCharacter].Renamed -= Watcher_Created;
                watchers[removedCharacter].SynchronizingObject = null;
                watchers[removedCharacter].Dispose();
                watchers.Remove(removedCharacter);
                removedCharacter.PropertyChanged -= Character_PropertyChanged;
            }
            foreach (var addedCharacter in addedCharacters)
            {
                var watcher = new FileSystemWatcher();
                // Created, Changed and Renamed all go to one handler, so an overwrite or a rename
                // into the folder is handled like a new file.
                watcher.Created += Watcher_Created;
                watcher.Changed += Watcher_Created;
                watcher.Renamed += Watcher_Created;
                watcher.SynchronizingObject = synchronizingObject;

                ConfigWatcher(addedCharacter, watcher);

                watchers.Add(addedCharacter, watcher);
                addedCharacter.PropertyChanged += Character_PropertyChanged;
            }
        }
        private static void ConfigWatcher(Character character, FileSystemWatcher watcher)
        {
            var dir = character.CustomVoiceDirectory;
            var name = character.CustomVoiceFileName;
            var isEnabled = character.CustomVoiceIsEnabled;
            var isSub = character.CustomVoiceIncludeSubdirectories;

            // A missing folder only turns raising off; the earlier Path and Filter are left as
            // they were.
            if (Directory.Exists(dir))
            {
                watcher.Path = dir;
                // An empty name watches every file; otherwise the name may appear anywhere in the
                // file name, so "reimu" becomes "*reimu*".
                watcher.Filter = string.IsNullOrEmpty(name) ? "" : $"*{name}*";
                watcher.IncludeSubdirectories = isSub;
                watcher.EnableRaisingEvents = isEnabled;
                // 0x10000 bytes is 64 KB of notification buffer, which makes an overflow less
                // likely when many files arrive at once.
                watcher.InternalBufferSize = 0x10000;
            }
            else
            {
                watcher.EnableRaisingEvents = false;
            }
        }

        private void Character_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is not Character character)
            {
                return;
            }
            if (e.PropertyName is nameof(Character.CustomVoiceIsEnabled) or
                nameof(Character.CustomVoiceDirectory) or
                nameof(Character.CustomVoiceFileName) or
                nameof(Character.CustomVoiceIncludeSubdirectories))
            {
                // Only characters that have a watcher subscribe to this handler, so the lookup
                // finds an entry.
                var watcher = watchers[character];
                ConfigWatcher(character, watcher);
            }
        }

        private void Watcher_Created(object? sender, FileSystemEventArgs e)
        {
            // Blocks the thread in 100 ms steps. The first loop waits until the file has a
            // non-zero length, adding one extra 100 ms pause if it already does on the first try.
            // The second loop waits until the file opens for reading with data. With retry 1000
            // the first loop can wait about 100 seconds; with 10, about one second.
            void WaitFileOpenable(string filePath, int retry)
            {
                for (var i = 0; i < retry; i++)
                {
                    try
                    {
                        var info = new FileInfo(filePath);
                        if (info.Length > 0)
                        {
                            if (i == 0)
                            {
                                Task.Delay(100).Wait();
                            }
                            break;
                        }
                        else
                        {
                            Task.Delay(100).Wait();
                        }
                    }
                    catch
                    {
                        Task.Delay(100).Wait();
                    }
                }
                for (var i = 0; i < retry; i++)
                {
                    try
                    {
                        using var stream = File.OpenRead(filePath);
                        if (stream.Length == 0)
                        {
                            continue;
                        }
                        break;
                    }
                    catch
                    {
                        Task.Delay(100).Wait();
                    }
                }
            }

            // Only existing files that the file-extension settings classify as audio are handled;
            // other files in the folder are ignored.
            if (File.Exists(e.FullPath) && SettingsBase<FileSettings>.Default.FileExtensions.GetFileType(e.FullPath).HasFlag(FileType.Audio))
            {
                lock (recentAudioFiles)
                {
                    // A path already reported is skipped unless its write time is newer than when
                    // it was last handled, which filters out the several Changed events one save
                    // can raise.
                    if (recentAudioFiles.Where(x => x.FilePath == e.FullPath).Any(x => !x.IsChanged))
                    {
                        return;
                    }

                    var watcher = sender as FileSystemWatcher ?? throw new ArgumentException("FileSystemWatcherがnull", nameof(sender));
                    // Finds the character whose watcher raised the event; Single throws if no
                    // entry, or more than one, holds that watcher.
                    var character = watchers.Where(x => x.Value == watcher).Single().Key;

                    var audioFile = e.FullPath;
                    // The text file shares the audio file's folder and base name with a .txt
                    // extension, so voice/001.wav pairs with voice/001.txt; it only gets a short
                    // wait.
                    var textFile = Path.Combine(Path.GetDirectoryName(audioFile)!, $"{Path.GetFileNameWithoutExtension(audioFile)}.txt");

                    WaitFileOpenable(audioFile, 1000);
                    WaitFileOpenable(textFile, 10);

                    // Raised while the lock is held, so another notification waits until the
                    // handlers return.
                    CustomVoiceCreated?.Invoke(this, new CustomVoiceCreatedEventArgs(character, audioFile));

                    // Recording the time after the event means writes made while the handlers ran
                    // also count as already handled.
                    var file = recentAudioFiles.FirstOrDefault(x => x.FilePath == e.FullPath);
                    if (file != null)
                    {
                        file.UpdateLastAccess();
                    }
                    else
                    {
                        recentAudioFiles.Add(new AudioFile(e.FullPath));
                    }
                }
            }
        }
    }
}
