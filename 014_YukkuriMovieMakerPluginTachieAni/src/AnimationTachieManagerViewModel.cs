using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// View model of the tachie manager tool window; the folder selector opens it on the chosen
    /// character folder.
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

        /// <summary>Shows the given character folder in the manager.</summary>
        public void Open(string? directory) => Directory = directory;

        public event PropertyChangedEventHandler? PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new(name));
        }
    }
}
