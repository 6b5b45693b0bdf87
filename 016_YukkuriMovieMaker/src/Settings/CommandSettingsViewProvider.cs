/*
 * Registers the command settings page under its localized name, building a new CommandSettingView
 * each time SettingView is read; Initialize has nothing to set up.
 */
using System.Windows.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Settings;

internal class CommandSettingsViewProvider : SettingsBase<CommandSettingsViewProvider>
{
    public override SettingsCategory Category => default;
    public override string Name => Texts.CommandSettingsName;
    public override bool HasSettingView => true;
    public override object SettingView => new CommandSettingView();
    public override void Initialize()
    {
    }
}
