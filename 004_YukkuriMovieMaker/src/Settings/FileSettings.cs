using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The known file extensions and the file-dialog groups (recent and favourite files of each
    /// kind of file). Both are get-only, so loading fills the instances made here.
    /// </summary>
    public class FileSettings : SettingsBase<FileSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;
        public override string Name => Texts.FileSettingsName;
        public override bool HasSettingView => false;
        public override object SettingView => throw new NotSupportedException();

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
