/*
 * Holds the path to a Google Cloud service account key file and a list of voice names. KeyJsonPath
 * starts empty, and Speakers is a get-only ObservableCollection, so it is edited by adding and
 * removing names instead of being replaced.
 */
using System.Collections.ObjectModel;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Google Cloud Text-to-Speechのサービスアカウント鍵と、使う音声名の一覧
    /// </summary>
    public class GoogleTTSSettings : SettingsBase<GoogleTTSSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "Google Cloud Text-to-Speech";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        string keyJsonPath = string.Empty;
        /// <summary>サービスアカウント鍵(JSON)のパス</summary>
        public string KeyJsonPath { get => keyJsonPath; set => Set(ref keyJsonPath, value); }

        public ObservableCollection<string> Speakers { get; } = [];

        public override void Initialize()
        {
        }
    }
}
