/*
 * Answers a view model's save-file request with a SaveFileDialog owned by the element's window,
 * seeded with the request's filter and suggested file name.
 */
using Microsoft.Win32;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.Behaviors
{
    public class SaveFileDialogBehavior : MessageBehavior<SaveFileDialogViewModel, SaveFileDialogViewModel.SaveFileDialogEventArgs>
    {
        protected override void OnRequested(object? sender, SaveFileDialogViewModel.SaveFileDialogEventArgs e)
        {
            var owner = System.Windows.Window.GetWindow(AssociatedObject);
            var dialog = new SaveFileDialog()
            {
                Filter = e.Filter,
                FileName = e.FileName,
            };
            var result = dialog.ShowDialog(owner);
            // Only a confirmed dialog writes the chosen path back; cancel leaves FilePath
            // unchanged.
            if (result == true)
            {
                e.FilePath = dialog.FileName;
            }
        }
    }
}
