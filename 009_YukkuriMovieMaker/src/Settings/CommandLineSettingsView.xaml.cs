/*
 * Code-behind for the command-line voice settings view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// CommandLineSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class CommandLineSettingsView : UserControl
    {
        public CommandLineSettingsView()
        {
            InitializeComponent();
        }
    }
}
