/*
 * Trigger action that empties the attached text control. A TextBox gets null text, a RichTextBox
 * loses all its blocks, and a RichTextEditor is cleared.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.Views.Actions
{
    class ClearTextBoxTextAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            if (AssociatedObject is TextBox textBox)
            {
                textBox.Text = null;
            }
            else if(AssociatedObject is RichTextBox richTextBox)
            {
                richTextBox.Document.Blocks.Clear();
            }
            else if(AssociatedObject is RichTextEditor richTextEditor)
            {
                richTextEditor.Clear();
            }
            else
            {
                // Any other element type throws, so the action must only be attached to one of the
                // three supported controls.
                throw new NotImplementedException();
            }
        }
    }
}
