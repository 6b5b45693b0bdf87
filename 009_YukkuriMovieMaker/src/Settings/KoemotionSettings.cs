using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// KoemotionのAPIキーとプラン
    /// </summary>
    public class KoemotionSettings : SettingsBase<KoemotionSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "Koemotion";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        public KoemotionAPISettings Koemotion { get; } = new();

        public override void Initialize()
        {
        }
    }
}
