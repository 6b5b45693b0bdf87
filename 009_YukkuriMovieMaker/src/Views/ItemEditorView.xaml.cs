using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// ItemEditorView.xaml の相互作用ロジック
    /// </summary>
    public partial class ItemEditorView : UserControl
    {
        /// <summary>
        /// Builds the controls from XAML; behavior lives in bindings, not in this file.
        /// </summary>
        public ItemEditorView()
        {
            InitializeComponent();
        }
    }
}
