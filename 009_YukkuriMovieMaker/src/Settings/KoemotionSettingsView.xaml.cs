using System.Windows.Controls;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The Koemotion settings page: the API key and the plan, edited in place on
    /// KoemotionSettings.Default.Koemotion.
    /// </summary>
    public partial class KoemotionSettingsView : UserControl
    {
        public KoemotionSettingsView()
        {
            InitializeComponent();
            DataContext = KoemotionSettings.Default;
        }
    }
}
