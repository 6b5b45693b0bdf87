/*
 * Code-behind of a user control defined entirely in XAML; the constructor just loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// AddSpaceView.xaml の相互作用ロジック
    /// </summary>
    public partial class AddSpaceView : UserControl
    {
        public AddSpaceView()
        {
            InitializeComponent();
        }
    }
}
