namespace YukkuriMovieMaker.Plugin.Brush;

/// <summary>
/// Called whenever a new brush parameter instance is needed.
/// </summary>
public interface IBrushPlugin : IPlugin
{
    IBrushParameter CreateBrushParameter();
}
