/*
 * Shows a save-file dialog owned by the window that hosts the attached element when the view model
 * raises a request, and writes the chosen path back into the request's event args.
 */
using Microsoft.Win32;
using System.Windows;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.Behaviors
{
    class SaveFileDialogBehavior : MessageBehavior<SaveFileDialogViewModel, SaveFileDialogViewModel.SaveFileDialogEventArgs>
    {
        protected override void OnRequested(object? sender, SaveFileDialogViewModel.SaveFileDialogEventArgs e)
        {
            var window = Window.GetWindow(AssociatedObject);
            var dialog = new SaveFileDialog
            {
                Filter = e.Filter
            };
            // ShowDialog returns bool?, so cancel and null are treated alike and FilePath keeps
            // its previous value.
            if (dialog.ShowDialog(window) == true)
            {
                e.FilePath = dialog.FileName;
            }
        }
    }
}
