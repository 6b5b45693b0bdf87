using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Plugin.Brush;

/// <summary>
/// ブラシのソース
/// </summary>
public interface IBrushSource : IDisposable
{
    /// <summary>
    /// Update returns a bool that reports the outcome of updating Brush.
    /// </summary>
    ID2D1Brush Brush { get; }

    /// <summary>
    /// 更新する
    /// </summary>
    bool Update(Player.Video.TimelineItemSourceDescription desc);
}
