/*
 * Lets a UI element accept a dropped text file and pass its contents to the attached actions. Only
 * the first dropped path is used, and only if it has a .txt extension and exists on disk. Files
 * that fail either check are dropped silently.
 */
using Microsoft.Xaml.Behaviors;
using System.IO;
using System.Linq;
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Views.Triggers
{
    class DropTextTrigger : TriggerBase<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // The preview drag-over handler shows the copy cursor only for file drops.
            AssociatedObject.PreviewDragOver += AssociatedObject_PreviewDragOver;
            AssociatedObject.Drop += AssociatedObject_Drop;
            // WPF raises drop events only on elements with AllowDrop set.
            AssociatedObject.AllowDrop = true;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewDragOver -= AssociatedObject_PreviewDragOver;
            AssociatedObject.Drop -= AssociatedObject_Drop;
        }

        void AssociatedObject_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.Copy;
                // Marking the event handled stops later handlers from changing the shown effect.
                e.Handled = true;
            }
        }

        void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                // An empty array gives null here. Path.GetExtension(null) returns null, so the
                // check below simply fails.
                var fileName = fileNames.FirstOrDefault();
                // Lower-casing makes ".TXT" match too. The existence check skips folders, because
                // File.Exists is false for a directory.
                if (Path.GetExtension(fileName)?.ToLower() == ".txt" && File.Exists(fileName))
                {
                    // Text is read through NormalizedTextReader and passed on as a string.
                    var text = NormalizedTextReader.ReadToEnd(fileName);
                    InvokeActions(text);
                }
            }
        }
    }
}
