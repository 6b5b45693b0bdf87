/*
 * Code-behind for the PSD settings tool view; it only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// PsdFileSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class PsdFileSettingsView : UserControl
    {
        public PsdFileSettingsView()
        {
            InitializeComponent();
        }
    }
}
