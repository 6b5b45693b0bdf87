using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Plugin.FileWriter;

/// <summary>
/// 映像を書き込む
/// </summary>
public interface IVideoFileWriter2 : IVideoFileWriter, IDisposable
{
    /// <summary>
    /// 映像を書き込む
    /// 最初からD2D1Bitmap1であることが保証されていると仮定する
    /// </summary>
    void WriteVideo(ID2D1Bitmap1 frame);
}
