/*
 * Remembers the last folder used in folder-browser dialogs. A new dialog opens there if that
 * folder still exists, and when the dialog is disposed, its selected path is written back.
 */
using System.IO;
using System.Windows.Forms;

namespace YukkuriMovieMaker.Settings
{
    public class DirectoryGroup
    {
        public string? DialogDirectory { get; set; }

        public FolderBrowserDialog CreateFolderBrowserDialog()
        {
            var dialog = new FolderBrowserDialog();
            // An empty path or a folder that no longer exists is skipped, so the dialog keeps its
            // own starting location.
            if (!string.IsNullOrEmpty(DialogDirectory) && Directory.Exists(DialogDirectory)) dialog.SelectedPath = DialogDirectory;
            dialog.Disposed += Dialog_Disposed;
            return dialog;

            void Dialog_Disposed(object? sender, EventArgs e)
            {
                // Unsubscribing first means the handler runs at most once per dialog.
                dialog.Disposed -= Dialog_Disposed;
                // The path is saved on disposal whatever the dialog result, so callers must
                // dispose the dialog for it to be remembered.
                if (dialog.SelectedPath != null) DialogDirectory = dialog.SelectedPath;
            }
        }
    }
}
