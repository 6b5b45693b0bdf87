using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// 描画可能であることを示す
/// </summary>
public interface IDrawable : IDisposable
{
    /// <summary>
    /// 出力
    /// </summary>
    ID2D1Image Output { get; }
}
