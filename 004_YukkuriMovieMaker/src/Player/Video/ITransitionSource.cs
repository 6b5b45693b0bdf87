/*
 * A drawable transition whose output is refreshed by Update from an item source description.
 */
namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// 繋ぎエフェクトのソース
/// </summary>
public interface ITransitionSource : IDrawable
{
    void Update(TimelineItemSourceDescription desc);
}
