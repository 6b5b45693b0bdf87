namespace YukkuriMovieMaker.Plugin.FileSource;

/// <summary>
/// 音声ファイルのソース
/// </summary>
public interface IAudioFileSource : IDisposable
{
    /// <summary>
    /// 再生時間
    /// </summary>
    TimeSpan Duration { get; }
    /// <summary>
    /// サンプリングレート
    /// </summary>
    int Hz { get; }

    /// <summary>
    /// 再生位置を変更する
    /// </summary>
    void Seek(TimeSpan time);

    /// <summary>
    /// 音声を取得する
    /// </summary>
    int Read(float[] destBuffer, int offset, int count);
}
