/*
 * A shape source that also exposes the video controllers it offers.
 */
namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// 図形アイテムのソース
/// </summary>
public interface IShapeSource2: IShapeSource
{
    IEnumerable<VideoController> Controllers { get; }
}
