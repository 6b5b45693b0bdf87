using System;

namespace YukkuriMovieMaker.Plugin;

/// <summary>
/// ViewModelType and ViewType are types, so the host creates the instances itself.
/// </summary>
public interface IToolPlugin : IPlugin
{
    Type ViewModelType { get; }
    Type ViewType { get; }
}
