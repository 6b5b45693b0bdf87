/*
 * Code-behind for a WPF user control with no logic beyond construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// SettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingsView : System.Windows.Controls.UserControl
    {
        public SettingsView()
        {
            // Loads the compiled XAML and connects its named elements to fields.
            InitializeComponent();
        }
    }
}
