/*
 * Code-behind of the user dictionary editor; InitializeComponent builds the control from its XAML
 * markup.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.KanjiToYomi
{
    /// <summary>
    /// ユーザー辞書の設定画面：置換・発音・*の三つの辞書を一覧で編集する (DataContext: UserDictionaryViewModel)
    /// </summary>
    public partial class UserDictionaryView : UserControl
    {
        public UserDictionaryView()
        {
            InitializeComponent();
        }
    }
}
