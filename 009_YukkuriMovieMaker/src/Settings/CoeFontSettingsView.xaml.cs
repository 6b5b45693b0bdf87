using System.Windows.Controls;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The CoeFont settings page: the API keys and the list of voice styles, edited in place on
    /// CoeFontSettings.Default.
    /// </summary>
    public partial class CoeFontSettingsView : UserControl
    {
        public CoeFontSettingsView()
        {
            InitializeComponent();
            DataContext = CoeFontSettings.Default;
        }
    }
}
