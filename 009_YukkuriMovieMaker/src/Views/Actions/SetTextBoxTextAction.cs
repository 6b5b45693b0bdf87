/*
 * Trigger action that puts its parameter into the attached text control. The parameter may be a
 * string or a string array such as a list of dropped files. When IsReadTextFileEnabled is set and
 * the text names an existing .txt file, the file's contents are inserted in place of the path.
 */
using Microsoft.Xaml.Behaviors;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.Views.Actions
{
    class SetTextBoxTextAction : TriggerAction<FrameworkElement>
    {
        public bool IsReadTextFileEnabled
        {
            get { return (bool)GetValue(IsReadTextFileEnabledProperty); }
            set { SetValue(IsReadTextFileEnabledProperty, value); }
        }

        public static readonly DependencyProperty IsReadTextFileEnabledProperty =
            DependencyProperty.Register(nameof(IsReadTextFileEnabled), typeof(bool), typeof(SetTextBoxTextAction), new PropertyMetadata(false));

        protected override void Invoke(object parameter)
        {
            // A string array is reduced to its first entry; a null parameter, any other type, or
            // an empty array leaves the control unchanged.
            var text = parameter as string;
            if (text is null)
            {
                if (parameter is not string[] files || files.Length == 0)
                {
                    return;
                }
                text = files[0];
            }
            // EndsWith is case-sensitive here, so a path ending in ".TXT" is inserted as the path
            // itself rather than being read.
            if (IsReadTextFileEnabled
                && text is not null
                && File.Exists(text)
                && text.EndsWith(".txt"))
            {
                text = NormalizedTextReader.ReadToEnd(text);
            }

            if (AssociatedObject is TextBox textBox)
            {
                textBox.Text = text;
            }
            else if(AssociatedObject is RichTextBox richTextBox)
            {
                richTextBox.Document.Blocks.Clear();
                // The whole document is replaced by a single paragraph holding the text.
                richTextBox.Document.Blocks.Add(new Paragraph(new Run(text)));
            }
            else if(AssociatedObject is RichTextEditor richTextEditor)
            {
                richTextEditor.Text = text;
                // Decorations are reset so none carry over from the previous text.
                richTextEditor.Decorations = [];
            }
            else
            {
                // Other element types throw, as in ClearTextBoxTextAction.
                throw new NotImplementedException();
            }
        }
    }
}
