/*
 * Koemotion voice settings. Unlike most voice settings it has a page, and each read of SettingView
 * builds a new KoemotionSettingsView. The API settings object is get-only and edited in place.
 */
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
        public override bool HasSettingView => true;
        public override object SettingView => new KoemotionSettingsView();

        public KoemotionAPISettings Koemotion { get; } = new();

        public override void Initialize()
        {
        }
    }
}
