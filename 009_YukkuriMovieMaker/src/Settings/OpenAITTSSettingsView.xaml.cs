using System.Windows.Controls;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The OpenAI TTS settings page: the API key and the model, edited in place on
    /// OpenAITTSSettings.Default.
    /// </summary>
    public partial class OpenAITTSSettingsView : UserControl
    {
        public OpenAITTSSettingsView()
        {
            InitializeComponent();
            DataContext = OpenAITTSSettings.Default;
        }
    }
}
