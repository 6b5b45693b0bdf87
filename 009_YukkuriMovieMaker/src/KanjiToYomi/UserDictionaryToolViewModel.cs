using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.KanjiToYomi;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// ユーザー辞書ツールの画面：三つの辞書(UserDictionary.Default)と、その変換結果のプレビュー。
    /// The preview's jump to a rule shows that rule in the dictionary's list.
    /// </summary>
    internal class UserDictionaryToolViewModel : Bindable
    {
        public UserDictionaryViewModel Dictionary { get; } = new();

        public UserDictionaryPreviewViewModel Preview { get; } = new();

        /// <summary>
        /// The tab shown: 0 the dictionary, 1 the preview, which converts only while shown.
        /// </summary>
        int selectedTab;
        public int SelectedTab
        {
            get => selectedTab;
            set
            {
                Set(ref selectedTab, value);
                Preview.IsActive = value == 1;
            }
        }

        public UserDictionaryToolViewModel()
        {
            Preview.JumpToWordSetRequested += (stage, wordSet) =>
            {
                SelectedTab = 0;
                Dictionary.Select(stage, wordSet);
            };
        }
    }
}
