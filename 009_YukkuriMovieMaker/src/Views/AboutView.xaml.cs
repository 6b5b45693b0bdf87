/*
 * Code-behind of a user control whose content comes wholly from its XAML, loaded in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// AboutView.xaml の相互作用ロジック
    /// </summary>
    public partial class AboutView : UserControl
    {
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
