/*
 * Voice settings for the AquesTalk engines: three flags that choose which marks the kana
 * conversion keeps or adds, per-version flags for AquesTalk 1, 2 and 10, and optional user license
 * strings for versions 1 and 10. It has no page of its own, and each setter goes through Set so
 * that changes are notified.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// AquesTalk（1/2/10）と棒読み記法の変換で読む設定
    /// </summary>
    public class AqSettings : SettingsBase<AqSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "AquesTalk";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        /// <summary>
        /// All three conversion flags start true, so by default every mark is kept or added.
        /// </summary>
        bool isKugiri = true;
        /// <summary>句区切りを残す</summary>
        public bool IsKugiri { get => isKugiri; set => Set(ref isKugiri, value); }

        bool isYokuyou = true;
        /// <summary>抑揚記号を残す</summary>
        public bool IsYokuyou { get => isYokuyou; set => Set(ref isYokuyou, value); }

        bool isMuseika = true;
        /// <summary>無声化記号を付ける</summary>
        public bool IsMuseika { get => isMuseika; set => Set(ref isMuseika, value); }

        /// <summary>
        /// The version-fixed flags start false and are independent of each other, one per engine
        /// version.
        /// </summary>
        bool isAquesTalk1VersionFixed;
        public bool IsAquesTalk1VersionFixed { get => isAquesTalk1VersionFixed; set => Set(ref isAquesTalk1VersionFixed, value); }

        bool isAquesTalk2VersionFixed;
        public bool IsAquesTalk2VersionFixed { get => isAquesTalk2VersionFixed; set => Set(ref isAquesTalk2VersionFixed, value); }

        bool isAquesTalk10VersionFixed;
        public bool IsAquesTalk10VersionFixed { get => isAquesTalk10VersionFixed; set => Set(ref isAquesTalk10VersionFixed, value); }

        /// <summary>
        /// The license strings stay null until one is entered, and AquesTalk 2 has none.
        /// </summary>
        string? aq1UserLicense;
        public string? Aq1UserLicense { get => aq1UserLicense; set => Set(ref aq1UserLicense, value); }

        string? aq10UserLicense;
        public string? Aq10UserLicense { get => aq10UserLicense; set => Set(ref aq10UserLicense, value); }

        public override void Initialize()
        {
        }
    }
}
