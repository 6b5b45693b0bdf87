using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
<<<<<<< HEAD
    /// The known file extensions and the file-dialog groups (recent and favourite files of each
    /// kind of file). Both are get-only, so loading fills the instances made here.
=======
    /// Which extension is which file type, and the file groups (recent files, dialog filters)
    /// built on that list.
>>>>>>> wt-s
    /// </summary>
    public class FileSettings : SettingsBase<FileSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;
        public override string Name => Texts.FileSettingsName;
        public override bool HasSettingView => false;
<<<<<<< HEAD
        public override object SettingView => throw new NotSupportedException();

        public FileExtensions FileExtensions { get; } = [];

=======
        public override object SettingView => throw new NotImplementedException();

        public FileExtensions FileExtensions { get; } = [];
>>>>>>> wt-s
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
