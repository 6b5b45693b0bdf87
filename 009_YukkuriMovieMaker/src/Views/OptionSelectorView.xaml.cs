/*
 * Code-behind of a user control defined wholly in XAML; the constructor only loads it.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// OptionSelectorView.xaml の相互作用ロジック
    /// </summary>
    public partial class OptionSelectorView : UserControl
    {
        public OptionSelectorView()
        {
            InitializeComponent();
        }
    }
}
