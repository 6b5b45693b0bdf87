/*
 * Asks a view to show an open-file dialog by passing the filter in event args, then reads back the
 * path from those same args.
 */
using System;

namespace YukkuriMovieMaker.ViewModels
{
    public class OpenFileDialogViewModel : MessageViewModel<OpenFileDialogViewModel.OpenFileDialogEventArgs>
    {
        public string? Show(string Filter)
        {
            var e = new OpenFileDialogEventArgs(Filter);
            Invoke(e);
            // Null unless something set FilePath on these args while Invoke ran.
            return e.FilePath;
        }

        public class OpenFileDialogEventArgs : EventArgs
        {
            public OpenFileDialogEventArgs(string filter)
            {
                this.Filter = filter;
            }
            public string Filter { get; }
            public string? FilePath { get; set; }
        }
    }
}
