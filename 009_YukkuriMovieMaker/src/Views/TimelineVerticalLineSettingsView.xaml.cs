/*
 * Code-behind for the vertical line settings view; its constructor only loads the XAML and holds
 * no logic.
 */
namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// TimelineVerticalLineSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class TimelineVerticalLineSettingsView : System.Windows.Controls.UserControl
    {
        public TimelineVerticalLineSettingsView()
        {
            InitializeComponent();
        }
    }
}
