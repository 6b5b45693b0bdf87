namespace YukkuriMovieMaker.Plugin.Brush;

/// <summary>
/// Called whenever a new brush parameter instance is needed.
/// </summary>
public interface IBrushPlugin : IPlugin
{
    IBrushParameter CreateBrushParameter();

    /// <summary>
    /// The group the plug-in is listed under until the user moves it; null lists it ungrouped.
    /// </summary>
    string? DefaultGroupName => null;

    /// <summary>
    /// Its place in the list until the user reorders it; lower comes first.
    /// </summary>
    int DefaultOrder => 0;
}
