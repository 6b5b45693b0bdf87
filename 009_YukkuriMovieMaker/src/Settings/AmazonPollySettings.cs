/*
 * Stores the Amazon Polly keys and the user's list of speakers as voice settings, with no settings
 * page of its own. Speakers is get-only, so the collection instance stays fixed and is changed by
 * adding or removing items, which ObservableCollection reports to bindings.
 */
using System.Collections.ObjectModel;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Amazon Pollyのアクセスキーと、使う話者(リージョン・言語・ボイス・エンジン)の一覧
    /// </summary>
    public class AmazonPollySettings : SettingsBase<AmazonPollySettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "Amazon Polly";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        string accessKey = "";
        public string AccessKey { get => accessKey; set => Set(ref accessKey, value); }
        string secretKey = "";
        public string SecretKey { get => secretKey; set => Set(ref secretKey, value); }

        public ObservableCollection<AmazonPollySpeaker> Speakers { get; } = new();

        public override void Initialize()
        {
        }
    }
}
