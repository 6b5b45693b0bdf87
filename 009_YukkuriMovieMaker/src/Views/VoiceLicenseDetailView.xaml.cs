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
    }
}
