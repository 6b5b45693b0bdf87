namespace YukkuriMovieMaker.Update.Data
{
    internal partial class FileHashCache
    {
        /// <summary>
        /// Moves source over destination, trying again for a while when the destination is held
        /// by another reader (a virus scanner, a second instance).
        /// </summary>
        internal static void MoveWithRetry(string source, string destination)
        {
            for (int retry = 0; ; retry++)
            {
                try
                {
                    File.Move(source, destination, true);
                    return;
                }
                catch (Exception e) when ((e is IOException || e is UnauthorizedAccessException) && retry < 10)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
