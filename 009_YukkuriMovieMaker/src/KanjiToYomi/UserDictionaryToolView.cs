using System.Windows.Controls;
using YukkuriMovieMaker.KanjiToYomi;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// ユーザー辞書ツールの画面。辞書の編集画面(UserDictionaryView)をそのまま載せる。
    /// </summary>
    public class UserDictionaryToolView : UserControl
    {
        public UserDictionaryToolView()
        {
            Content = new UserDictionaryView();
        }
    }
}
