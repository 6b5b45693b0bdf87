using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The file extensions and their types, and the file groups (dialog filters, recent files)
    /// built on them. Written from its callers: they read Groups and FileExtensions.
    /// </summary>
    public class FileSettings : SettingsBase<FileSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;
        public override string Name => Texts.FileSettingsName;
        public override bool HasSettingView => false;
        public override object SettingView => throw new NotSupportedException();

        /// <summary>
        /// Filled in place when loaded, so the groups keep looking at the same collection.
        /// </summary>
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
