using System;

namespace YukkuriMovieMaker.Plugin;

/// <summary>
/// ViewModelType and ViewType are types, so the host creates the instances itself.
/// </summary>
public interface IToolPlugin : IPlugin
{
    Type ViewModelType { get; }
    Type ViewType { get; }

    /// <summary>
    /// The group the plug-in is listed under until the user moves it; null lists it ungrouped.
    /// </summary>
    string? DefaultGroupName => null;

    /// <summary>
    /// Its place in the list until the user reorders it; lower comes first.
    /// </summary>
    int DefaultOrder => 0;
}
