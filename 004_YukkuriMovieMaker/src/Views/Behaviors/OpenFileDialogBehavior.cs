/*
 * Answers a view model's open-file request by showing an OpenFileDialog owned by the element's
 * window, using the filter from the request.
 */
using Microsoft.Win32;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.Behaviors
{
    public class OpenFileDialogBehavior : MessageBehavior<OpenFileDialogViewModel, OpenFileDialogViewModel.OpenFileDialogEventArgs>
    {
        protected override void OnRequested(object? sender, OpenFileDialogViewModel.OpenFileDialogEventArgs e)
        {
            var owner = System.Windows.Window.GetWindow(AssociatedObject);
            var dialog = new OpenFileDialog()
            {
                Filter = e.Filter,
            };
            var result = dialog.ShowDialog(owner);
            // ShowDialog returns a nullable bool, and on cancel or close it is not true, so
            // FilePath is left as it was.
            if (result == true)
            {
                e.FilePath = dialog.FileName;
            }
        }
    }
}
