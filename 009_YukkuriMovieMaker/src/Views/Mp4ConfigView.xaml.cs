/*
 * Code-behind of a user control whose whole content comes from its XAML, loaded on construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// Mp4ConfigView.xaml の相互作用ロジック
    /// </summary>
    public partial class Mp4ConfigView : UserControl
    {
        public Mp4ConfigView()
        {
            InitializeComponent();
        }
    }
}
