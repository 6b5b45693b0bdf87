namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// タイムラインアイテムのソース
/// </summary>
public interface ITimelineSource : IDrawable
{
    /// <summary>
    /// 更新する
    /// </summary>
    void Update(TimeSpan time, TimelineSourceUsage usage);
}
