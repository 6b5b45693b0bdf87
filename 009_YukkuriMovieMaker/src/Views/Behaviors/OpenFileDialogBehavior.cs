using Microsoft.Win32;
using System.Windows;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.Behaviors
{
    /// <summary>
    /// Answers open-file requests from OpenFileDialogViewModel with a modal OpenFileDialog that
    /// uses the request's filter and is owned by the element's window.
    /// </summary>
    internal class OpenFileDialogBehavior : MessageBehavior<OpenFileDialogViewModel, OpenFileDialogViewModel.OpenFileDialogEventArgs>
    {
        protected override void OnRequested(object sender, OpenFileDialogViewModel.OpenFileDialogEventArgs e)
        {
            var window = Window.GetWindow(this.AssociatedObject);
            var dialog = new OpenFileDialog()
            {
                Filter = e.Filter,
            };
            // ShowDialog returns a nullable bool, and only true writes FilePath; after a cancel,
            // e.FilePath keeps its earlier value.
            if (dialog.ShowDialog(window) == true)
            {
                e.FilePath = dialog.FileName;
            }
        }
    }
}
