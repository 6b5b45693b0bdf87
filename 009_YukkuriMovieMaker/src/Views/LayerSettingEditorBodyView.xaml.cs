/*
 * Code-behind of a user control defined in XAML; the constructor only builds the declared
 * controls.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// LayerSettingEditorBodyView.xaml の相互作用ロジック
    /// </summary>
    public partial class LayerSettingEditorBodyView : UserControl
    {
        public LayerSettingEditorBodyView()
        {
            InitializeComponent();
        }
    }
}
