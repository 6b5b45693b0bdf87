/*
 * Code-behind for the updater pane; the constructor only loads the XAML layout.
 */
namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// UpdaterView.xaml の相互作用ロジック
    /// </summary>
    public partial class UpdaterView : System.Windows.Controls.UserControl
    {
        public UpdaterView()
        {
            InitializeComponent();
        }
    }
}
