namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// The commands a second start hands to the running editor over its command pipe, and the
    /// jump list passes as the first argument.
    /// </summary>
    internal enum ProcessCommands
    {
        CreateNewProject,
        OpenLatestProject,
        CreateDump,
        SuggestYMMPAssociation,
        Shutdown,
        CreateNewWindow,
    }
}
