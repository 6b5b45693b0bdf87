/*
 * Asks a view to show a save-file dialog by passing a filter and optional file name in event args,
 * then returns whatever path was written back into them.
 */
using System;

namespace YukkuriMovieMaker.ViewModels
{
    public class SaveFileDialogViewModel : MessageViewModel<SaveFileDialogViewModel.SaveFileDialogEventArgs>
    {
        public string? Show(string filter, string? fileName = null)
        {
            var e = new SaveFileDialogEventArgs(filter, fileName);
            Invoke(e);
            return e.FilePath;
        }

        public class SaveFileDialogEventArgs : EventArgs
        {
            public SaveFileDialogEventArgs(string filter, string? fileName)
            {
                this.Filter = filter;
                this.FileName = fileName;
            }
            public string Filter { get; }
            /// <summary>
            /// Optional name passed through unchanged; Show defaults it to null.
            /// </summary>
            public string? FileName { get; }
            public string? FilePath { get; set; }
        }
    }
}
