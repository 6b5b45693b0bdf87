/*
 * A settings entry in category None with no settings view of its own. It holds three flags:
 * developer mode, which is off by default, the error-log send button, which is on, and ignoring
 * known benign cases, which is also on. Initialize does no setup, so these field initializers are
 * the defaults.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public class DeveloperModeSettings : SettingsBase<DeveloperModeSettings>
    {
        private bool isDeveloperModeEnabled = false;
        public override SettingsCategory Category => SettingsCategory.None;
        public override string Name => Texts.DeveloperMode;
        public override bool HasSettingView => false;
        /// <summary>
        /// HasSettingView is false and this getter throws, so callers must check HasSettingView
        /// before reading it.
        /// </summary>
        public override object SettingView => throw new NotSupportedException();

        public bool IsDeveloperModeEnabled
        {
            get => isDeveloperModeEnabled;
            set => Set(ref isDeveloperModeEnabled, value);
        }

        private bool isSendErrorLogButtonEnabled = true;
        public bool IsSendErrorLogButtonEnabled
        {
            get => isSendErrorLogButtonEnabled;
            set => Set(ref isSendErrorLogButtonEnabled, value);
        }

        private bool ignoreKnownBenign = true;
        public bool IgnoreKnownBenign
        {
            get => ignoreKnownBenign;
            set => Set(ref ignoreKnownBenign, value);
        }

        /// <summary>
        /// No setup is needed, because every value comes from a field initializer.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
