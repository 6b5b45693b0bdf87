namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// 図形アイテムのソース
/// </summary>
public interface IShapeSource : IDrawable
{
    /// <summary>
    /// 更新する
    /// </summary>
    void Update(TimelineItemSourceDescription timelineItemSourceDescription);
}
