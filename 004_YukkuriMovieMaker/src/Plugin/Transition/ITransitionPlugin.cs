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
}
