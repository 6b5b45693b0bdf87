/*
 * Builds the user dictionary tool's screen in code: a tab control whose first tab holds the
 * dictionary editor and whose second holds the preview, each bound to a part of the tool's view
 * model. The selected index is bound to SelectedTab, and because of this tab order, index 1 is the
 * preview tab that the view model activates.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using YukkuriMovieMaker.KanjiToYomi;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// ユーザー辞書ツールの画面。辞書の編集画面(UserDictionaryView)と変換結果のプレビューをタブで載せる。
    /// The preview converts only while its tab is shown (SelectedTab).
    /// </summary>
    public class UserDictionaryToolView : UserControl
    {
        public UserDictionaryToolView()
        {
            var dictionary = new UserDictionaryView();
            // These paths resolve against the DataContext the child inherits from this control.
            dictionary.SetBinding(DataContextProperty, new Binding(nameof(UserDictionaryToolViewModel.Dictionary)));
            var preview = new UserDictionaryPreviewView();
            preview.SetBinding(DataContextProperty, new Binding(nameof(UserDictionaryToolViewModel.Preview)));
            var previewTab = new TabItem { Content = preview };
            // The header follows the preview view model's Title.
            previewTab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("Preview.Title"));
            var tabs = new TabControl
            {
                Items =
                {
                    new TabItem { Header = YukkuriMovieMaker.Resources.Localization.Texts.UserDictionarySettingsName, Content = dictionary },
                    previewTab,
                },
            };
            tabs.SetBinding(Selector.SelectedIndexProperty, new Binding(nameof(UserDictionaryToolViewModel.SelectedTab)));
            Content = tabs;
        }
    }
}
