using System.Windows.Controls;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The よみてのれゐ settings page: the program's path and port, edited in place on
    /// YomiteProgramSettings.Default.
    /// </summary>
    public partial class YomiteProgramSettingsView : UserControl
    {
        public YomiteProgramSettingsView()
        {
            InitializeComponent();
            DataContext = YomiteProgramSettings.Default;
        }
    }
}
