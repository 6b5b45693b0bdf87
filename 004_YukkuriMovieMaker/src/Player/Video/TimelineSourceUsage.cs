namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// <see cref="ITimelineSource"/>の用途
/// </summary>
public enum TimelineSourceUsage
{
    /// <summary>
    /// 再生中
    /// </summary>
    PreviewPlaying,
    /// <summary>
    /// 一時停止中
    /// </summary>
    Preview,
    /// <summary>
    /// 出力中
    /// </summary>
    Exporting,
    /// <summary>
    /// 静止画出力中
    /// </summary>
    ExportImage,
    /// <summary>
    /// タイムライン上のプレビュー
    /// </summary>
    Timeline,
    /// <summary>
    /// まだ描画していない
    /// </summary>
    None,
}
