/*
 * Backs another WPF settings user control with no logic beyond loading its layout.
 */
namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// YMMSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class YMMSettingsView : System.Windows.Controls.UserControl
    {
        public YMMSettingsView()
        {
            InitializeComponent();
        }
    }
}
