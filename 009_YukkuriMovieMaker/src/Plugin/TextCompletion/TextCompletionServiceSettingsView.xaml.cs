namespace YukkuriMovieMaker.Plugin.TextCompletion
{
    /// <summary>
    /// The text completion settings page (DataContext: TextCompletionServiceSettingsViewModel).
    /// </summary>
    public partial class TextCompletionServiceSettingsView : System.Windows.Controls.UserControl
    {
        public TextCompletionServiceSettingsView()
        {
            InitializeComponent();
        }
    }
}
