namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// VoiceLicenseDetailView.xaml の相互作用ロジック
    /// </summary>
    public partial class VoiceLicenseDetailView : System.Windows.Controls.UserControl
    {
        public VoiceLicenseDetailView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The terms' link opens in the browser (a dialog has no navigation host of its own).
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Project.MainModel.OpenURi(e.Uri.AbsoluteUri);
            e.Handled = true;
        }
    }
}
