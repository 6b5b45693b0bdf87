using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// View model of the tachie manager tool window; the folder selector opens it on the chosen
    /// character folder. It lists the folder's parts folders and their parts, and edits the chosen
    /// part through <see cref="AnimationTachieManagerPartsGroupViewModel"/>.
    /// </summary>
    internal class AnimationTachieManagerViewModel : INotifyPropertyChanged
    {
        string? directory;
        /// <summary>The character folder being managed.</summary>
        public string? Directory
        {
            get => directory;
            set
            {
                if (directory == value) return;
                directory = value;
                OnPropertyChanged();
            }
        }

        IReadOnlyList<AnimationTachiePartsDirectory> partsDirectories = [];
        /// <summary>The parts folders ("目", "口", ...) of the character folder, by name.</summary>
        public IReadOnlyList<AnimationTachiePartsDirectory> PartsDirectories
        {
            get => partsDirectories;
            private set
            {
                partsDirectories = value;
                OnPropertyChanged();
            }
        }

        AnimationTachiePartsDirectory? selectedPartsDirectory;
        public AnimationTachiePartsDirectory? SelectedPartsDirectory
        {
            get => selectedPartsDirectory;
            set
            {
                if (selectedPartsDirectory == value) return;
                selectedPartsDirectory = value;
                OnPropertyChanged();
            }
        }

        AnimationTachiePartsGroup? selectedPartsGroup;
        /// <summary>The chosen part; choosing one creates the view model its group view shows.</summary>
        public AnimationTachiePartsGroup? SelectedPartsGroup
        {
            get => selectedPartsGroup;
            set
            {
                if (selectedPartsGroup == value) return;
                selectedPartsGroup = value;
                PartsGroupViewModel = value is null ? null : new AnimationTachieManagerPartsGroupViewModel(value);
                OnPropertyChanged();
                OnPropertyChanged(nameof(PartsGroupViewModel));
            }
        }

        public AnimationTachieManagerPartsGroupViewModel? PartsGroupViewModel { get; private set; }

        public ICommand ReloadCommand { get; }

        public AnimationTachieManagerViewModel()
        {
            ReloadCommand = new ActionCommand(_ => true, _ => Reload());
        }

        /// <summary>Shows the given character folder in the manager.</summary>
        public void Open(string? directory)
        {
            Directory = directory;
            Reload();
        }

        /// <summary>
        /// Reads the character folder again; the parts folder and part chosen before stay chosen
        /// while they still exist.
        /// </summary>
        public void Reload()
        {
            var selectedDirectory = SelectedPartsDirectory?.Path;
            var selectedGroup = SelectedPartsGroup?.Path;
            PartsDirectories = System.IO.Directory.Exists(Directory)
                ? [.. System.IO.Directory.GetDirectories(Directory).Order().Select(x => new AnimationTachiePartsDirectory(x))]
                : [];
            SelectedPartsDirectory = PartsDirectories.FirstOrDefault(x => x.Path == selectedDirectory);
            SelectedPartsGroup = SelectedPartsDirectory?.Children.FirstOrDefault(x => x.Path == selectedGroup);
        }

        /// <summary>
        /// Takes dropped files: a folder is opened as the character folder; pictures are copied
        /// into the chosen parts folder as new parts, leaving a part of the same name as it is.
        /// </summary>
        public void Drop(string[] files)
        {
            if (files.Length > 0 && System.IO.Directory.Exists(files[0]))
            {
                Open(files[0]);
                return;
            }
            if (SelectedPartsDirectory is null) return;
            foreach (var file in files.Where(x => string.Equals(Path.GetExtension(x), ".png", StringComparison.OrdinalIgnoreCase)))
            {
                var target = Path.Combine(SelectedPartsDirectory.Path, Path.GetFileName(file));
                if (!File.Exists(target))
                    File.Copy(file, target);
            }
            Reload();
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new(name));
        }
    }
}
