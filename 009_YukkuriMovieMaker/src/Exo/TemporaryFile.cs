using System.IO;

namespace YukkuriMovieMaker.Exo
{
    /// <summary>
    /// A file name in the system temp folder with the given extension; the file (if one was
    /// written there) is deleted on Dispose.
    /// </summary>
    public sealed class TemporaryFile(string extension) : IDisposable
    {
        public string FullName { get; } = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.{extension.TrimStart('.')}");

        public void Dispose()
        {
            try
            {
                if (File.Exists(FullName))
                    File.Delete(FullName);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }
}
