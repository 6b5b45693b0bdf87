using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.KanjiToYomi;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// ユーザー辞書ツールの画面：三つの辞書(UserDictionary.Default)と、その変換結果のプレビュー
    /// </summary>
    internal class UserDictionaryToolViewModel : Bindable
    {
        public UserDictionary Dictionary => UserDictionary.Default;

        public UserDictionaryPreviewViewModel Preview { get; } = new();
    }
}
