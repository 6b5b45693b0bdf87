/*
 * An internal-category setting with no page that holds a single Guid, CoeFontUUID, which starts at
 * Guid.Empty. Changes go through Set, so they raise notifications like those of the other
 * settings.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// 利用者ごとの識別子。CoeFontの無料ボイスはこのUUIDをライセンスサーバーで確かめる。
    /// </summary>
    public class SecretSettings : SettingsBase<SecretSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Internal;
        public override string Name => "Secret";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        Guid coeFontUUID = Guid.Empty;
        /// <summary>空のままならCoeFontの無料ボイスは使えない</summary>
        public Guid CoeFontUUID { get => coeFontUUID; set => Set(ref coeFontUUID, value); }

        public override void Initialize()
        {
        }
    }
}
