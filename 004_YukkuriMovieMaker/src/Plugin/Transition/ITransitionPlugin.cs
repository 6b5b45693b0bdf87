namespace YukkuriMovieMaker.Plugin.Transition;

/// <summary>
/// 繋ぎエフェクトプラグイン
/// </summary>
public interface ITransitionPlugin : IPlugin
{
    /// <summary>
    /// Each call returns a fresh parameter instance.
    /// </summary>
    ITransitionParameter CreateTransitionParameter();

    /// <summary>
    /// The group the plug-in is listed under until the user moves it; null lists it ungrouped.
    /// </summary>
    string? DefaultGroupName => null;

    /// <summary>
    /// Its place in the list until the user reorders it; lower comes first.
    /// </summary>
    int DefaultOrder => 0;
}
