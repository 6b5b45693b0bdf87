/*
 * Describes the user dictionary settings tool through IToolPlugin: a localized name, the view
 * model and view types to pair, the voice tool group and an order value of 350.
 */
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.KanjiToYomi
{
    // ユーザー辞書ツール
    class UserDictionaryTool : IToolPlugin
    {
        public string Name => Texts.UserDictionarySettingsName;
        public Type ViewModelType => typeof(UserDictionaryToolViewModel);
        public Type ViewType => typeof(UserDictionaryToolView);
        public string DefaultGroupName => Texts.ToolGroupVoiceName;
        public int DefaultOrder => 350;
    }
}
