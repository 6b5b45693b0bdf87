using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// A custom thumbnail source for FileSelector's file list, tried before the shell thumbnail.
    /// Returning null (or throwing) passes the file on to the next loader.
    /// </summary>
    public interface IFileSelectorThumbnailLoader
    {
        bool CanLoad(string filePath);
        Task<BitmapSource?> LoadThumbnailAsync(string filePath);
    }
}
