/*
 * Maps one file extension, stored without its leading dot, to the FileType that files ending in it
 * are treated as.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    public class FileExtension : ValidatableBindable
    {
        FileType fileType = FileType.動画;
        public FileType FileType { get => fileType; set => Set(ref fileType, value); }

        string extention = "";
        public string Extention { get => extention; set => Set(ref extention, value); }
    }
}
