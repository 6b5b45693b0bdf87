using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Which extension is which file type, and the file groups (recent files, dialog filters)
    /// built on that list.
    /// </summary>
    public class FileSettings : SettingsBase<FileSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;
        public override string Name => Texts.FileSettingsName;
        public override bool HasSettingView => false;
        public override object SettingView => throw new NotImplementedException();

        public FileExtensions FileExtensions { get; } = [];
        public FileGroups Groups { get; }

        public FileSettings()
        {
            Groups = new FileGroups(FileExtensions);
        }

        public override void Initialize()
        {
            FileExtensions.LoadDefaultExtensions();
            Groups.RemoveDeletedFiles();
        }
    }
}
