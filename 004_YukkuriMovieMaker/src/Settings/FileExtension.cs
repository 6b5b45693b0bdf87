using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Values are bit flags so a type can be combined, as in 動画 | 画像.
    /// </summary>
    public enum FileType
    {
        動画 = 1,
        音声 = 2,
        画像 = 4,
        None = 8
    }

    public class FileExtension : ValidatableBindable
    {
        FileType fileType = FileType.動画;
        public FileType FileType { get => fileType; set => Set(ref fileType, value); }

        string extention = "";
        public string Extention { get => extention; set => Set(ref extention, value); }
    }
}
