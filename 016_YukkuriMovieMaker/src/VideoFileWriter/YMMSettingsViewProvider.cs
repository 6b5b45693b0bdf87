/*
 * Registers the YMM settings page under its localized name, creating a new YMMSettingsView on each
 * read of SettingView; Initialize has nothing to set up.
 */
using System.Windows.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.VideoFileWriter;

public class YMMSettingsViewProvider : SettingsBase<YMMSettingsViewProvider>
{
    public override SettingsCategory Category => default;
    public override string Name => Texts.YMMSettingsName;
    public override bool HasSettingView => true;
    public override object SettingView => new YMMSettingsView();
    public override void Initialize()
    {
    }
}
