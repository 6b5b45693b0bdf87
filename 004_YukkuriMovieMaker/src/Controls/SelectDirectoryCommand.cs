/*
 * An ICommand that opens a folder browser, starting at the directory from getCurrentDirectory when
 * it exists, and passes the chosen path to the editing callback only when the dialog returns OK.
 */
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class SelectDirectoryCommand : ICommand
    {
        private readonly Func<string> getCurrentDirectory;
        private readonly Action<string> editing;

        public SelectDirectoryCommand(Func<string> getCurrentDirectory, Action<string> editing)
        {
            this.getCurrentDirectory = getCurrentDirectory;
            this.editing = editing;
        }

        /// <summary>
        /// CanExecute is always true, so there is never a change to report and the event accessors
        /// do nothing.
        /// </summary>
        public event EventHandler? CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object? parameter) => true;

        public void Execute(object? parameter)
        {
            // The dialog is disposed when Execute returns, after the chosen path has been passed
            // on.
            using var dialog = new FolderBrowserDialog();
            var currentDirectory = getCurrentDirectory();
            // A path that does not exist, or an empty one, leaves the dialog at its default
            // folder.
            if (Directory.Exists(currentDirectory))
            {
                dialog.SelectedPath = currentDirectory;
            }
            if (SafeShowDialogEx.SafeShowDialog(dialog) == DialogResult.OK)
            {
                editing(dialog.SelectedPath);
            }
        }
    }
}
