/*
 * Pairs a file picker for a PSD tachie file with a pencil button that opens the PSD settings tool
 * window on the picked file. The grid's first column stretches for the FileSelector and the second
 * is a fixed 26-pixel column for the button. The picker's BeginEdit and EndEdit are re-raised with
 * this grid as sender, so the property editor sees a single control.
 * FileSelectorForPsdTachieFileAttribute creates the grid and sends binding calls to the inner
 * FileSelector.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.FileSource.Psd;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    class FileSelectorForPsdTachieFile : Grid, IPropertyEditorControl
    {
        readonly FileSelector editor;

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public FileSelectorForPsdTachieFile()
        {
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(26) });

            editor = new FileSelector();

            var editButton = new Button()
            {
                ToolTip = Texts.EditPsdTachieButtonToolTip,
                Padding = new Thickness(3),
            };
            editButton.SetResourceReference(Button.ContentProperty, "pencil");
            editButton.Click += Button_Click;

            SetColumn(editor, 0);
            SetColumn(editButton, 1);
            // The FileSelector must be added before the button, because the attribute's
            // SetBindings and ClearBindings take it as Children[0] and cast it; swapping these two
            // lines would make that cast throw.
            Children.Add(editor);
            Children.Add(editButton);

            editor.BeginEdit += Editor_BeginEdit;
            editor.EndEdit += Editor_EndEdit;
        }

        private void Editor_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(this, e);
        }

        private void Editor_BeginEdit(object? sender, EventArgs e)
        {
            BeginEdit?.Invoke(this, e);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The args carry the wanted view model type, and args.ViewModel is read after the
            // command runs; the file is opened only if it then holds a PsdFileSettingsViewModel,
            // so a missing command or any other view model opens nothing.
            var args = new OpenToolWindowCommandArgs(typeof(PsdFileSettingsViewModel));
            CommandSettings.Default[CommandType.OpenToolWindow]?.Execute(args, this);

            (args.ViewModel as PsdFileSettingsViewModel)?.OpenFile(editor.Value);
        }
    }

    class FileSelectorForPsdTachieFileAttribute : FileSelectorAttribute
    {
        public FileSelectorForPsdTachieFileAttribute(FileGroupType group) : base(group) { }

        public override FrameworkElement Create()
        {
            return new FileSelectorForPsdTachieFile();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var editor = (FileSelector)((FileSelectorForPsdTachieFile)control).Children[0];

            base.SetBindings(editor, itemProperties);
        }

        public override void ClearBindings(FrameworkElement control)
        {
            var editor = (FileSelector)((FileSelectorForPsdTachieFile)control).Children[0];

            base.ClearBindings(editor);
        }
    }
}
