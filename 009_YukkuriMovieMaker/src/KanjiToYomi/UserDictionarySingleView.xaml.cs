/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.KanjiToYomi
{
    /// <summary>
    /// UserDictionarySingleView.xaml の相互作用ロジック
    /// </summary>
    public partial class UserDictionarySingleView : UserControl
    {
        public UserDictionarySingleView()
        {
            InitializeComponent();
        }
    }
}
