/*
 * Asks a listener for a save path by raising an event carrying the filter and reading back the
 * path the handler filled in.
 */
using System;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.ViewModels;
internal class SaveFileDialogViewModel : MessageViewModel<SaveFileDialogViewModel.SaveFileDialogEventArgs>
{
    public string Show(string Filter)
    {
        var e = new SaveFileDialogEventArgs(Filter);
        Invoke(e);
        // FilePath stays null unless a handler assigns it during Invoke.
        return e.FilePath;
    }
    public class SaveFileDialogEventArgs : EventArgs
    {
        public SaveFileDialogEventArgs(string filter)
        {
            Filter = filter;
        }

        public string Filter { get; }
        public string FilePath { get; set; }
    }
}
