using System.Diagnostics;

namespace YukkuriMovieMaker.Updater
{
    static class ProcessEx
    {
        /// <summary>
        /// The full path of the process's executable; false when it cannot be read (exited,
        /// access denied).
        /// </summary>
        public static bool TryGetExecutablePath(Process process, out string? path)
        {
            try
            {
                path = process.MainModule?.FileName;
            }
            catch
            {
                path = null;
            }
            return !string.IsNullOrEmpty(path);
        }
    }
}
