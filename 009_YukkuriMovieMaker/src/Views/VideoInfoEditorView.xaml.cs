/*
 * Code-behind for the video info editor pane; the constructor only loads the XAML layout.
 */
namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// VideoInfoEditorView.xaml の相互作用ロジック
    /// </summary>
    public partial class VideoInfoEditorView : System.Windows.Controls.UserControl
    {
        public VideoInfoEditorView()
        {
            InitializeComponent();
        }
    }
}
