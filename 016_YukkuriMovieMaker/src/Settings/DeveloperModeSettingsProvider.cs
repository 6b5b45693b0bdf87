/*
 * Registers the developer mode settings page under the Other category, with a localized name and
 * its own view.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public class DeveloperModeSettingsProvider : SettingsBase<DeveloperModeSettingsProvider>
    {
        public override SettingsCategory Category => SettingsCategory.Other;

        public override string Name => Texts.DeveloperMode;

        public override bool HasSettingView => true;

        /// <summary>
        /// Creates a new view instance on every read.
        /// </summary>
        public override object SettingView => new DeveloperModeSettingsView();

        public override void Initialize()
        {
        }
    }
}
