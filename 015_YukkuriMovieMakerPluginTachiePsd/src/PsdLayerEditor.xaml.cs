/*
 * Hosts the layer editor view and relays the BeginEdit and EndEdit events of whatever
 * PsdLayerEditorViewModel is its DataContext, re-raising them with the control itself as sender.
 */
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// PsdLayerEditor.xaml の相互作用ロジック
    /// </summary>
    public partial class PsdLayerEditor : UserControl, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        private PsdLayerEditorViewModel? viewModel;

        public PsdLayerEditor()
        {
            InitializeComponent();
            // Each DataContext change first detaches from the previous view model, so a replaced
            // one stops forwarding edits; a DataContext of any other type leaves viewModel null
            // and nothing is relayed.
            DataContextChanged += (s, e) =>
            {
                if (viewModel is not null)
                {
                    viewModel.BeginEdit -= ViewModel_BeginEdit;
                    viewModel.EndEdit -= ViewModel_EndEdit;
                }
                viewModel = DataContext as PsdLayerEditorViewModel;
                if (viewModel is not null)
                {
                    viewModel.BeginEdit += ViewModel_BeginEdit;
                    viewModel.EndEdit += ViewModel_EndEdit;
                }
            };
        }

        private void ViewModel_BeginEdit(object? sender, EventArgs e) => BeginEdit?.Invoke(this, e);
        private void ViewModel_EndEdit(object? sender, EventArgs e) => EndEdit?.Invoke(this, e);
    }
}
