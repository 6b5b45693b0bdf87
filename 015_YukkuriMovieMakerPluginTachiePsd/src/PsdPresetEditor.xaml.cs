/*
 * Hosts the preset editor and forwards its view model's BeginEdit and EndEdit events with the
 * control as sender. On each DataContext change it unhooks and disposes the previous view model,
 * then hooks the new one if it is a PsdPresetEditorViewModel.
 */
using YukkuriMovieMaker.Commons;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// PsdPresetEditor.xaml の相互作用ロジック
    /// </summary>
    public partial class PsdPresetEditor : UserControl, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public PsdPresetEditor()
        {
            InitializeComponent();

            DataContextChanged += PsdPresetEditor_DataContextChanged;
        }

        private PsdPresetEditorViewModel? oldViewModel;

        private void PsdPresetEditor_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (oldViewModel is not null)
            {
                oldViewModel.BeginEdit -= OldViewModel_BeginEdit;
                oldViewModel.EndEdit -= OldViewModel_EndEdit;
            }
            // A second Dispose, from ClearBindings, does nothing because the view model's
            // disposedValue flag guards it.
            oldViewModel?.Dispose();
            oldViewModel = DataContext as PsdPresetEditorViewModel;
            if (oldViewModel is null)
            {
                return;
            }
            oldViewModel.BeginEdit += OldViewModel_BeginEdit;
            oldViewModel.EndEdit += OldViewModel_EndEdit;
        }

        private void OldViewModel_BeginEdit(object? sender, EventArgs e)
        {
            BeginEdit?.Invoke(this, e);
        }

        private void OldViewModel_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(this, e);
        }

    }
}
