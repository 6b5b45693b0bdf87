namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// <see cref="ITimelineSource"/>の用途
/// </summary>
public enum TimelineSourceUsage
{
    /// <summary>
    /// 再生中
    /// </summary>
    Playing,
    /// <summary>
    /// 一時停止中
    /// </summary>
    Paused,
    /// <summary>
    /// 出力中
    /// </summary>
    Exporting,
}
