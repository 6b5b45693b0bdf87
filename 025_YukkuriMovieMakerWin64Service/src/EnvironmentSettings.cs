namespace YukkuriMovieMaker.Win64Service
{
    /// <summary>
    /// The handshake string the editor's Win64Client writes first on every connection; both sides hold the same placeholder.
    /// </summary>
    static class EnvironmentSettings
    {
        public const string MagicString = "<WIN64_SERVICE_PIPE_TOKEN>";
    }
}
