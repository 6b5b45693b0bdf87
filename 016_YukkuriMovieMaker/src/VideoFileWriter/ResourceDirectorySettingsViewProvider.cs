/*
 * Registers the resource directory settings page under its localized name, creating a new
 * ResourceDirectorySettingsView on each read of SettingView; Initialize has nothing to set up.
 */
using System.Windows.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.VideoFileWriter;

public class ResourceDirectorySettingsViewProvider : SettingsBase<ResourceDirectorySettingsViewProvider>
{
    public override SettingsCategory Category => default;
    public override string Name => Texts.ResourceDirectorySettingsName;
    public override bool HasSettingView => true;
    public override object SettingView => new ResourceDirectorySettingsView();
    public override void Initialize()
    {
    }
}
