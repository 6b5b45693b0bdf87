/*
 * Code-behind of a user control with nothing beyond loading its XAML-declared content in the
 * constructor.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// LayerSettingEditorView.xaml の相互作用ロジック
    /// </summary>
    public partial class LayerSettingEditorView : UserControl
    {
        public LayerSettingEditorView()
        {
            InitializeComponent();
        }
    }
}
