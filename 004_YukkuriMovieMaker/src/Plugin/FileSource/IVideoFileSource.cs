using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Plugin.FileSource;

/// <summary>
/// 動画ファイルのソース
/// </summary>
public interface IVideoFileSource : IDisposable
{
    /// <summary>
    /// 再生時間
    /// </summary>
    TimeSpan Duration { get; }
    /// <summary>
    /// 出力
    /// </summary>
    ID2D1Image Output { get; }

    /// <summary>
    /// 更新する
    /// </summary>
    void Update(TimeSpan time);

    /// <summary>
    /// 指定した時間のフレームインデックスを返す
    /// </summary>
    int GetFrameIndex(TimeSpan time);
}
