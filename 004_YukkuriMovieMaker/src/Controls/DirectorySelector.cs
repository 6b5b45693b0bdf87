/*
 * A templated control that edits a folder path string in two ways: a folder-browser command and
 * dropping a folder onto its text editor part. Both routes end in UpdateValue, which brackets the
 * assignment with BeginEdit and EndEdit so listeners see one confirmed user edit. The drag
 * handlers are attached to whichever TextEditor the current template supplies and are moved when
 * the template is applied again.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using Control = System.Windows.Controls.Control;

namespace YukkuriMovieMaker.Controls
{
    public class DirectorySelector : Control, IPropertyEditorControl
    {
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public ICommand SelectDirectoryCommand
        {
            get { return (ICommand)GetValue(SelectDirectoryCommandProperty); }
            set { SetValue(SelectDirectoryCommandProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string rather than null, and binds two-way by default so edits
        /// reach the bound source without extra binding settings.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(string), typeof(DirectorySelector),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectDirectoryCommandProperty = DependencyProperty.Register(
            nameof(SelectDirectoryCommand), typeof(ICommand), typeof(DirectorySelector),
            new PropertyMetadata(null));

        /// <summary>
        /// Points the default style key at this type so the control picks up its own theme
        /// template, which must contain the text editor part.
        /// </summary>
        static DirectorySelector()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DirectorySelector), new FrameworkPropertyMetadata(typeof(DirectorySelector)));
        }

        /// <summary>
        /// The command reads the current Value to preselect the dialog and writes the chosen folder
        /// back through UpdateValue, so dialog edits also raise BeginEdit and EndEdit.
        /// </summary>
        public DirectorySelector()
        {
            SelectDirectoryCommand = new SelectDirectoryCommand(
                getCurrentDirectory: () => Value,
                editing: (x) => UpdateValue(x)
            );
        }

        /// <summary>
        /// Raises BeginEdit before and EndEdit after the assignment, so the two-way binding update
        /// happens between the two events.
        /// </summary>
        private void UpdateValue(string x)
        {
            BeginEdit?.Invoke(this, EventArgs.Empty);
            Value = x;
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Started after the change by the user was confirmed
        /// </summary>
        public event EventHandler? BeginEdit;

        /// <summary>
        /// Endded after the change by the user was confirmed
        /// </summary>
        public event EventHandler? EndEdit;

        private TextEditor? editor = null;

        /// <summary>
        /// Detaches from the previous template's editor before looking up the new one, so
        /// re-templating never leaves handlers on an old editor or attaches them twice.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            RemoveEvent();
            // The result is null when the template has no TextEditor with that name, and AddEvent
            // then does nothing.
            editor = GetTemplateChild("PARTS_TextEditor") as TextEditor;
            AddEvent();
        }

        private void AddEvent()
        {
            if (editor is null)
            {
                return;
            }
            // AllowDrop must be on for the editor to receive drag and drop events at all.
            editor.AllowDrop = true;
            editor.PreviewDragOver += Editor_PreviewDragOver;
            editor.Drop += Editor_Drop;
        }
        private void RemoveEvent()
        {
            if (editor is null)
            {
                return;
            }
            editor.PreviewDragOver -= Editor_PreviewDragOver;
            editor.Drop -= Editor_Drop;
        }

        [SuppressMessage("Style", "IDE0060:未使用のパラメーターを削除します")]
        private void Editor_PreviewDragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }
            if (e.Data.GetData(DataFormats.FileDrop) is not string[] files)
            {
                return;
            }
            if (files.Length == 0)
            {
                return;
            }
            if (!Directory.Exists(files[0]))
            {
                return;
            }
            e.Effects = DragDropEffects.Copy;
        }

        [SuppressMessage("Style", "IDE0060:未使用のパラメーターを削除します")]
        private void Editor_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(DataFormats.FileDrop) is not string[] files)
            {
                return;
            }
            if (files.Length == 0)
            {
                return;
            }
            UpdateValue(files[0]);
        }
    }
}
