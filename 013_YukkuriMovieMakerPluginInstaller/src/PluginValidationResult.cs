/*
 * Carries the outcome of checking a plugin zip before extraction: the target directory, each entry
 * paired with its destination path, and lists of problem paths. Two derived flags summarize those
 * lists, and the constructor stores every list reference as given.
 */
using System.Collections.Generic;
using System.IO.Compression;

namespace YukkuriMovieMaker.Plugin.Installer;

internal class PluginValidationResult
{
    public string PluginDir { get; }

    public string PluginDirFull { get; }

    internal IReadOnlyList<(ZipArchiveEntry Entry, string DestinationPath)> PlannedEntries { get; }

    public IReadOnlyList<string> InvalidEntries { get; }

    public IReadOnlyList<string> ReparsePointHits { get; }

    public IReadOnlyList<string> OverwriteFiles { get; }

    /// <summary>
    /// True when either list is non-empty, so one reparse-point hit with zero invalid entries still
    /// counts.
    /// </summary>
    public bool HasSecurityIssue => InvalidEntries.Count > 0 || ReparsePointHits.Count > 0;

    /// <summary>
    /// Any existing file in the list requires confirmation.
    /// </summary>
    public bool RequiresOverwriteConfirmation => OverwriteFiles.Count > 0;

    internal PluginValidationResult(
        string pluginDir,
        string pluginDirFull,
        IReadOnlyList<(ZipArchiveEntry Entry, string DestinationPath)> plannedEntries,
        IReadOnlyList<string> invalidEntries,
        IReadOnlyList<string> reparsePointHits,
        IReadOnlyList<string> overwriteFiles)
    {
        PluginDir = pluginDir;
        PluginDirFull = pluginDirFull;
        PlannedEntries = plannedEntries;
        InvalidEntries = invalidEntries;
        ReparsePointHits = reparsePointHits;
        OverwriteFiles = overwriteFiles;
    }
}
