/*
 * Backs a WPF settings user control whose only code is its constructor.
 */
namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// ResourceDirectorySettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class ResourceDirectorySettingsView : System.Windows.Controls.UserControl
    {
        public ResourceDirectorySettingsView()
        {
            // Loads the XAML-declared layout and bindings.
            InitializeComponent();
        }
    }
}
